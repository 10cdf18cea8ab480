using Dranera.Troopers.Common.Simulation;

/// <summary>
/// A grenade throw: the attacker takes the grenade, throws it at its victim and takes its own
/// weapon back.
/// </summary>
public sealed class GrenadeAttackCompositeAction : SoldierAttackCompositeAction
{
    public GrenadeAttackCompositeAction(
        SoldierIdentity actorIdentity,
        int actorActionPoints,
        Grid grid,
        SoldierIdentity targetSoldierIdentity,
        DamageLog damageLog,
        ActionName actionName,
        WeaponName grenade,
        WeaponName weapon,
        WeaponAttackType attackType)
        : base(actorIdentity, actorActionPoints, grid, targetSoldierIdentity, damageLog, actionName, grenade, attackType)
    {
        AddSubaction(new ChangeWeaponAction(actorIdentity, actorActionPoints, grid, grenade, ActionName.WeaponChange));
        AddSubaction(new DistantAttackAction(actorIdentity, actorActionPoints, grid, actionName, Victim, damageLog, grenade, attackType));
        AddSubaction(new ChangeWeaponAction(actorIdentity, actorActionPoints, grid, weapon, ActionName.WeaponChange));
    }
}
