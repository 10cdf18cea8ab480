/*
 * Applies one bleeding damage item to the actor: it shows the damage hint and applies the amount.
 * If the item is mortal, it also removes the soldier from the grid and calls Death. OnFinished
 * follows directly after these calls.
 */
using Dranera.Troopers.Common.Simulation;

public sealed class BleedingAction : BattleAction
{
    private readonly DamageLogItem damageItem;
    private BattleSoldierView actor;

    public BleedingAction(SoldierIdentity actorIdentity, Grid grid, ActionName actionName, DamageLogItem damageItem)
        : base(grid, actionName)
    {
        AssertUtils.NotNull(actorIdentity, "actorIdentity");

        actor = grid.GetAliveSoldier(actorIdentity);
        AssertUtils.NotNull(actor, "Actor");

        this.damageItem = damageItem;
    }

    public override void Execute()
    {
        Logger.Log(string.Format("Execute BLEEDING ACTION; Actor - {0}", actor.Identity), "ACTIONS_EXECUTION");

        BattleHintHelper.ShowDamageHint(actor.transform, damageItem);
        actor.ApplyDamage(damageItem.Amount);

        if (damageItem.IsMortal)
        {
            // The soldier leaves the grid before Death is called.
            Grid.RemoveSoldier(actor, false);
            actor.Death();
        }

        OnFinished();
    }
}
