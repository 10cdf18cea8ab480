/// <summary>
/// An action that can merge with another; CanCombineWithAction tests whether they fit and
/// CombineWithAction merges them.
/// </summary>
public interface ICombinableAction
{
    bool IsDebugAction
    {
        get;
    }

    bool CanCombineWithAction(ICombinableAction action);

    void CombineWithAction(ICombinableAction action);
}
