/*
 * A quick action that logs and immediately reports finished, doing nothing else.
 */
using Dranera.Troopers.Common.Simulation;

public sealed class EmptyAction : BattleAction
{
    public EmptyAction(Grid grid, ActionName actionName) : base(grid, actionName)
    {
    }

    public override bool IsQuick
    {
        get { return true; }
    }

    public override void Execute()
    {
        Logger.Log("Execute EMPTY ACTION", "ACTIONS_EXECUTION");
        OnFinished();
    }
}
