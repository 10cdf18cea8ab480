/*
 * Merges neighbouring actions in a list. Each non-debug action absorbs the actions that follow it
 * for as long as it reports it can combine with them, and each absorbing action is added once, in
 * original order. Debug actions are never combined, and GetNextAction steps over them when looking
 * ahead. The indices live in fields, so one instance must not run two TryCombine calls at the same
 * time.
 */
using System.Collections.Generic;

public sealed class BattleActionsCombining<TCombinable> where TCombinable : ICombinableAction
{
    private int currentActionIndex;
    private int nextActionIndex;
    private List<TCombinable> actionsToCombine;

    public List<TCombinable> TryCombine(List<TCombinable> actions)
    {
        Logger.Log($"Start actions' combining. Actions count: {actions.Count}", Tags.POSTPROCESSOR);

        actionsToCombine = actions;
        var combinedActions = new List<TCombinable>(actionsToCombine.Count);

        currentActionIndex = 0;
        nextActionIndex = 1;

        // At the top of each pass nextActionIndex equals currentActionIndex + 1. Example: for [A,
        // B, C] where A accepts B but not C, A absorbs B and the look-ahead stops at C, so A is
        // added. C is then checked against nothing and added, giving [A, C].
        while (currentActionIndex < actionsToCombine.Count)
        {
            var currentAction = actionsToCombine[currentActionIndex];

            if (currentAction.IsDebugAction)
            {
                // Not to be combined
                currentActionIndex++;
                nextActionIndex++;
                continue;
            }

            var nextAction = GetNextAction();
            while (nextAction != null && currentAction.CanCombineWithAction(nextAction))
            {
                Logger.Log($"Combine {currentAction.GetType().Name}, with {nextAction.GetType().Name}", Tags.POSTPROCESSOR);
                currentAction.CombineWithAction(nextAction);

                nextActionIndex++;
                nextAction = GetNextAction();
            }

            Logger.Log($"Can't combine {currentAction.GetType().Name} with {(nextAction == null ? "null" : nextAction.GetType().Name)}.", Tags.POSTPROCESSOR);
            Logger.Log(string.Format("Put action {0} at the position {1}", currentAction.GetType(), combinedActions.Count), Tags.POSTPROCESSOR);
            combinedActions.Add(currentAction);

            // Resume at the first action that was not absorbed.
            currentActionIndex = nextActionIndex;
            nextActionIndex++;
        }

        Logger.Log($"Actions' combining finished. Combined actions count: {combinedActions.Count}", Tags.POSTPROCESSOR);

        return combinedActions;
    }

    private ICombinableAction GetNextAction()
    {
        if (nextActionIndex < actionsToCombine.Count)
        {
            var next = actionsToCombine[nextActionIndex];

            // The recursion walks past runs of consecutive debug actions until it reaches a normal
            // action or the end of the list.
            if(next.IsDebugAction)
            {
                Logger.Log($"Action at index {nextActionIndex} is DebugAction", Tags.POSTPROCESSOR);
                nextActionIndex++;
                return GetNextAction();
            }

            Logger.Log($"Get next action with index {nextActionIndex}", Tags.POSTPROCESSOR);
            return next;
        }

        Logger.Log("No more actions to combine", Tags.POSTPROCESSOR);
        return null;
    }
}
