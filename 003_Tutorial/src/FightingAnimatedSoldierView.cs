/*
 * On rank-up, after the base effects, swaps the avatar to the weapon matching the soldier's weapon
 * skill at its new rank.
 */
using Dranera.Troopers.Common.Utils;
using UnityEngine;

[RequireComponent(typeof(FightingAnimatedSoldier))]
public sealed class FightingAnimatedSoldierView : PlayerAnimatedSoldierView
{
    protected override void OnSoldierRankUp()
    {
        base.OnSoldierRankUp();

        var weapon = SkillUtils.GetWeaponBySkill(soldier.Skills.Weapon.Name);
        (animatedSoldier as FightingAnimatedSoldier).ChangeWeapon(weapon, soldier.Progress.Rank);
    }
}
