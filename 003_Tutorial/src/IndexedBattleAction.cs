/// <summary>
/// Pairs a battle action with an index and forwards combination checks and merges to that action.
/// When the other action is also an IndexedBattleAction, it is unwrapped so the two inner actions
/// deal with each other directly.
/// </summary>
public sealed class IndexedBattleAction : ICombinableAction
{
    public IndexedBattleAction(BattleAction ation, int index)
    {
        Action = ation;
        Index = index;
    }

    public BattleAction Action { get; private set; }
    public int Index { get; private set; }
    public bool IsDebugAction { get { return Action.IsDebugAction; } }

    public bool CanCombineWithAction(ICombinableAction action)
    {
        IndexedBattleAction indexBattleAction = action as IndexedBattleAction;
        // Example: when wrappers of A and B are combined, A.CanCombineWithAction(B) is called with
        // B itself rather than its wrapper.
        ICombinableAction combinableAction = indexBattleAction != null ? indexBattleAction.Action : action;

        return Action.CanCombineWithAction(combinableAction);
    }

    public void CombineWithAction(ICombinableAction action)
    {
        IndexedBattleAction indexBattleAction = action as IndexedBattleAction;
        ICombinableAction combinableAction = indexBattleAction != null ? indexBattleAction.Action : action;
        
        Action.CombineWithAction(combinableAction);
    }
}
