/*
 * Heals a soldier by a given amount, plays the regeneration effect and finishes immediately.
 */
using System;
using Dranera.Troopers.Common.Simulation;

public sealed class RegenerationAction : BattleAction
{
    private readonly int healthAmount;
    private readonly BattleSoldierView actor;

    public RegenerationAction(SoldierIdentity actorIdentity, Grid grid, ActionName actionName, int healthAmount)
        : base(grid, actionName)
    {
        AssertUtils.NotNull(actorIdentity, "actorIdentity");
        actor = grid.GetAliveSoldier(actorIdentity);
        AssertUtils.NotNull(actor, "Actor");
        this.healthAmount = healthAmount;
    }

    public override void Execute()
    {
        Logger.Log(
            string.Format("Execute REGENERATION ACTION, health amount - {0}; Actor - {1}", healthAmount, actor.Identity),
            LogTag.ACTIONS_EXECUTION);

        // Zero or negative amounts are rejected here rather than in the constructor. The exception
        // leaves Execute before any healing and before OnFinished is raised.
        if (healthAmount <= 0)
        {
            throw new InvalidOperationException(
                string.Format("Trying regenerate but health amount <= 0. HealthRestored={0}", healthAmount));
        }

        actor.Heal(healthAmount);
        var regenerationEffect = new RegenerationEffect(actor);
        regenerationEffect.Apply();

        OnFinished();
    }
}
