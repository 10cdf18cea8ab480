/*
 * Applies an AnEyeForAnEyeEffect to the acting soldier and finishes once the effect reports that
 * it was applied. The constructor asserts that the actor is alive on the grid when the action is
 * built.
 */
using Dranera.Troopers.Common.Simulation;

public sealed class AnEyeForAnEyeAction : BattleAction
{
    private BattleSoldierView actor;

    public AnEyeForAnEyeAction(SoldierIdentity actorIdentity, Grid grid, ActionName actionName)
        : base(grid, actionName)
    {
        AssertUtils.NotNull(actorIdentity, "actorIdentity");

        actor = grid.GetAliveSoldier(actorIdentity);
        AssertUtils.NotNull(actor, "Actor");
    }

    public override void Execute()
    {
        var effect = new AnEyeForAnEyeEffect(actor);
        effect.Applied += Effect_Applied;
        effect.Apply();
    }

    private void Effect_Applied(AnimatedSoldierEffect effect)
    {
        // Detached so this action finishes only once.
        effect.Applied -= Effect_Applied;
        OnFinished();
    }
}
