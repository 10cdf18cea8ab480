/*
 * One-shot effect that makes a living, armed soldier drop its weapon and sets its weapon to the -1
 * value. Applied is raised whether or not a weapon was dropped.
 */
using Dranera.Troopers.Common.Simulation;
using UnityEngine;

public sealed class DisarmEffect : AnimatedSoldierEffect
{
    public DisarmEffect(BattleSoldierView target)
        : base(target, EffectType.Disarm)
    {
    }

    public override void Apply()
    {
        // A soldier whose weapon is already the -1 value that DropWeapon assigns is skipped, as is
        // a dead one.
        if (Target.AnimatedSoldier.CurrentWeapon != (WeaponName)(-1) && Target.IsAlive)
            DropWeapon();
        OnApplied();
    }

    private void DropWeapon()
    {
        Target.AnimatedSoldier.DropWeapon();
        Target.AnimatedSoldier.Avatar.WeaponObject = null;
        Target.ChangeWeapon((WeaponName)(-1));
    }
}
