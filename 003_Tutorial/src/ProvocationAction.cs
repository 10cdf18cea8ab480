/*
 * Shows a provocation effect on a soldier and an exclamation effect on every alive soldier of
 * another camp. The action then finishes when the soldier's next animation ends.
 */
using Dranera.Troopers.Common.Simulation;
using System.Linq;

public sealed class ProvocationAction : BattleAction
{
    private readonly BattleSoldierView actor;

    public ProvocationAction(SoldierIdentity actorIdentity, Grid grid, ActionName actionName)
        : base(grid, actionName)
    {
        AssertUtils.NotNull(actorIdentity, "actorIdentity");
        actor = grid.GetAliveSoldier(actorIdentity);
        AssertUtils.NotNull(actor, "Actor");
    }

    public override void Execute()
    {
        Logger.Log(
            string.Format("Execute PROVOCATION ACTION; Actor - {0}", actor.Identity),
            LogTag.ACTIONS_EXECUTION);
        
        var provocationEffect = new ProvocationEffect(actor);
        provocationEffect.Apply();

        // ToList reads the whole enemy set before any effect is applied, so the loop runs over a
        // fixed list.
        var enemies = Grid.GetAliveSoldiers(s => s.Identity.Camp != actor.Identity.Camp).ToList();

        foreach (var enemy in enemies)
        {
            var provocationExclamationEffect = new ProvocationExclamationEffect(enemy);
            provocationExclamationEffect.Apply();
        }

        // Only the next AnimationFinished after this subscription ends the action, and the handler
        // removes itself.
        actor.AnimatedSoldier.AnimationFinished += Actor_AnimationFinished;
    }

    private void Actor_AnimationFinished(FightingAnimatedSoldier animatedSoldier)
    {
        actor.AnimatedSoldier.AnimationFinished -= Actor_AnimationFinished;
        OnFinished();
    }
}
