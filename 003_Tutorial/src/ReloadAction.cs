/*
 * Runs the base Execute, then plays the reload effect and animation for a soldier.
 */
using Dranera.Troopers.Common.Simulation;

public sealed class ReloadAction : ActiveBattleAction
{
    private readonly BattleSoldierView actor;

    public ReloadAction(SoldierIdentity actorIdentity, int actorActionPoints, Grid grid, ActionName actionName)
        : base(actorIdentity, actorActionPoints, grid, actionName)
    {
        AssertUtils.NotNull(actorIdentity, "actorIdentity");
        actor = grid.GetAliveSoldier(actorIdentity);
        AssertUtils.NotNull(actor, "Actor");
    }

    public override void Execute()
    {
        base.Execute();

        Logger.Log(
            string.Format("Execute RELOAD ACTION; Actor - {0}", actor.Identity),
            LogTag.ACTIONS_EXECUTION);

        var reloadingEffect = new ReloadingEffect(actor);
        reloadingEffect.Apply();

        actor.AnimatedSoldier.Reload();

        // Finishes right after starting the animation, so a flow does not wait for the reload
        // animation to end.
        OnFinished();
    }
}
