/*
 * Applies poison damage from a damage log entry to a soldier, shows the damage hint and finishes
 * at once, without waiting for any animation.
 */
using Dranera.Troopers.Common.Simulation;

public sealed class PoisonAction : BattleAction
{
    private readonly DamageLogItem damageItem;
    private readonly BattleSoldierView actor;

    public PoisonAction(SoldierIdentity actorIdentity, Grid grid, ActionName actionName, DamageLogItem damageItem)
        : base(grid, actionName)
    {
        AssertUtils.NotNull(actorIdentity, "actorIdentity");
        actor = grid.GetAliveSoldier(actorIdentity);
        AssertUtils.NotNull(actor, "Actor");
        this.damageItem = damageItem;
    }

    public override void Execute()
    {
        Logger.Log(
            string.Format("Execute POISONING ACTION; Actor - {0}", actor.Identity),
            LogTag.ACTIONS_EXECUTION);

        BattleHintHelper.ShowDamageHint(actor.transform, damageItem);
        actor.ApplyDamage(damageItem.Amount);

        // A mortal hit takes the soldier off the grid before its death is played.
        if (damageItem.IsMortal)
        {
            Grid.RemoveSoldier(actor, false);
            actor.Death();
        }

        OnFinished();
    }
}
