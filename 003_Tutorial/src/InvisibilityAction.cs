/*
 * Applies an InvisibilityEffect to the actor, with the action name fixed to Invisible, and
 * finishes once the effect reports it was applied. The actor must be alive on the grid when the
 * action is constructed.
 */
using Dranera.Troopers.Common.Simulation;

public sealed class InvisibilityAction : BattleAction
{
    private BattleSoldierView actor;

    public InvisibilityAction(SoldierIdentity actorIdentity, Grid grid)
        : base(grid, ActionName.Invisible)
    {
        AssertUtils.NotNull(actorIdentity, "actorIdentity");

        actor = grid.GetAliveSoldier(actorIdentity);
        AssertUtils.NotNull(actor, "Actor");
    }

    public override void Execute()
    {
        var effect = new InvisibilityEffect(actor);
        effect.Applied += Effect_Applied;
        effect.Apply();
    }

    private void Effect_Applied(AnimatedSoldierEffect effect)
    {
        // The handler is removed so it fires only once.
        effect.Applied -= Effect_Applied;
        OnFinished();
    }
}
