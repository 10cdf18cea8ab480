/*
 * Runs the base Execute, logs and finishes within the same call, so a flow in normal mode starts
 * the next action before Execute returns. IsQuick always reports true.
 */
using Dranera.Troopers.Common.Simulation;

public class RefillActionPointsAction : ActiveBattleAction
{
    public RefillActionPointsAction(
        SoldierIdentity actorIdentity,
        int actorActionPoints, 
        Grid grid,
        ActionName actionName)
        : base(actorIdentity, actorActionPoints, grid, actionName)
    {

    }

    public override bool IsQuick
    {
        get { return true; }
    }

    public override void Execute()
    {
        base.Execute();
        Logger.Log("Execute AP refill action", LogTag.ACTIONS_EXECUTION);
        OnFinished();
    }
}
