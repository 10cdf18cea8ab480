/*
 * Adds an extension method that tells whether a weapon is used in close combat: the six listed
 * weapons count as melee, and every other WeaponName value does not.
 */
using UnityEngine;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;

public static class BattleVisualizationUtils
{
    public static bool IsMeleeWeapon(this WeaponName weapon)
    {
        switch (weapon)
        {
            case WeaponName.Bayonet:
            case WeaponName.MeleeKatana:
            case WeaponName.Fists:
            case WeaponName.Club:
            case WeaponName.MeleeKnife:
            case WeaponName.Unarmed:
                return true;
            default:
                return false;
        }
    }
}
