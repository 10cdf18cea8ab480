/*
 * Common base for replayed battle actions. It holds the grid and action name and treats names at
 * or above 1000 as debug actions. By default it refuses combining, and it lets subclasses signal
 * completion through OnFinished, which logs and raises Finished.
 */
using System;
using Dranera.Troopers.Common.Simulation;

public abstract class BattleAction : IExecutable, ICombinableAction
{
    private const int FIRST_DEBUG_ACTION_NAME = 1000;

    public event Action Finished;

    protected Grid Grid { get; private set; }

    public abstract void Execute();

    public virtual bool IsQuick
    {
        get { return false; }
    }

    public string DebugInfo { get; set; }

    public bool IsDebugAction
    {
        // Compares the enum's underlying value, so any ActionName numbered 1000 or above counts as
        // debug and is stepped over by the combining pass.
        get { return (int)ActionName >= FIRST_DEBUG_ACTION_NAME; }
    }

    public ActionName ActionName { get; private set; }

    protected BattleAction(Grid grid, ActionName actionName)
    {
        AssertUtils.NotNull(grid, "grid");

        Grid = grid;
        ActionName = actionName;

        var battleActionType = "SIMPLE";
        // Inside the base constructor the runtime type is already the derived one, so this check
        // and GetType().Name report the concrete subclass.
        if (this is CompositeBattleAction) battleActionType = "COMPOSITE";
        Logger.Log(string.Format("Initialize {0} battle action of type {1}", battleActionType, GetType().Name), Tags.ACTIONS_INITIALIZATION);
    }

    /// <summary>
    /// Combining code calls CombineWithAction only after this returns true, so a subclass that
    /// overrides one of the two must override the other.
    /// </summary>
    public virtual bool CanCombineWithAction(ICombinableAction action)
    {
        return false;
    }

    public virtual void CombineWithAction(ICombinableAction action)
    {
        throw new NotSupportedException(
            string.Format("Cannot combine action {0} with {1}. Action of type {0} cannot be combined with any other.",
                GetType().Name, action.GetType().Name));
    }

    protected void OnFinished()
    {
        Logger.Log(string.Format("Action finished: {0}", ActionName), Tags.ACTIONS_EXECUTION);
        if (Finished != null) Finished();
    }
}
