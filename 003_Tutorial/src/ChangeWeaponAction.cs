/*
 * Switches the actor's weapon and finishes when the animated soldier raises ChangeWeaponEnded.
 * Execute runs the base step, logs the old and new weapon, subscribes, and then calls
 * ChangeWeapon.
 */
using Dranera.Troopers.Common.Simulation;

public sealed class ChangeWeaponAction : ActiveBattleAction
{
    private readonly WeaponName weaponToChange;
    private readonly BattleSoldierView actor;

    public ChangeWeaponAction(SoldierIdentity actorIdentity, int actorActionPoints, Grid grid, WeaponName newWeapon, ActionName actionName)
        : base(actorIdentity, actorActionPoints, grid, actionName)
    {
        AssertUtils.NotNull(actorIdentity, "actorIdentity");

        actor = grid.GetAliveSoldier(actorIdentity);
        AssertUtils.NotNull(actor, "Actor");

        weaponToChange = newWeapon;
    }

    public override void Execute()
    {
        base.Execute();

        // Logged before the change, so CurrentWeapon still shows the old weapon.
        Logger.Log(string.Format("Execute CHANGE WEAPON ACTION From {0} to {1} ; Actor - {2}", actor.AnimatedSoldier.CurrentWeapon, weaponToChange, actor.Identity), "ACTIONS_EXECUTION");

        // Subscribed before ChangeWeapon, so an end raised during that call is still caught.
        actor.AnimatedSoldier.ChangeWeaponEnded += Actor_ChangeWeaponEnded;
        actor.ChangeWeapon(weaponToChange);
    }

    private void Actor_ChangeWeaponEnded(FightingAnimatedSoldier animatedSoldier)
    {
        // Detached so that later weapon changes by the same soldier don't finish this action
        // again.
        actor.AnimatedSoldier.ChangeWeaponEnded -= Actor_ChangeWeaponEnded;
        OnFinished();
    }
}
