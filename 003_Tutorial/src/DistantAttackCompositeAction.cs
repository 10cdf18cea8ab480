using Dranera.Troopers.Common.Simulation;

/// <summary>
/// A ranged attack: the attacker turns to its victim and fires the attack's shots from where it
/// stands.
/// </summary>
public sealed class DistantAttackCompositeAction : SoldierAttackCompositeAction
{
    public DistantAttackCompositeAction(
        SoldierIdentity actorIdentity,
        int actorActionPoints,
        Grid grid,
        SoldierIdentity targetSoldierIdentity,
        DamageLog damageLog,
        ActionName actionName,
        WeaponName weapon,
        WeaponAttackType attackType)
        : base(actorIdentity, actorActionPoints, grid, targetSoldierIdentity, damageLog, actionName, weapon, attackType)
    {
        AddSubaction(new DistantAttackAction(actorIdentity, actorActionPoints, grid, actionName, Victim, damageLog, weapon, attackType));
    }
}
