/*
 * Static lookup tables from a weapon attack to the animator triggers and timings of the soldier
 * being hit. Weapon names map to a suffer action; ShotgunHook also depends on attack type, and
 * unlisted weapons pick one of two generic suffer triggers at random. Fatal hits map to a death
 * state and, for FatalKnifeTier1 only, an extra defenseless action. A separate table gives
 * suffering durations.
 */
using Dranera.Troopers.Common;
using UnityEngine;
using Dranera.Troopers.Common.Simulation;

public static class SoldierAnimationUtils 
{
    public static MecanimParameter GetSufferActionTrigger(WeaponAttackInfo weaponAttackInfo)
    {
        // Only the weapon name decides, except for ShotgunHook, which also reads the attack type.
        WeaponName weaponName = weaponAttackInfo.WeaponName;

        switch (weaponName)
        {
            case WeaponName.AcidGun:
            case WeaponName.Flamethrower:
            case WeaponName.ThrowingHook:
            case WeaponName.IncenseBomb:
            case WeaponName.FreezingBomb:
            case WeaponName.KamikadzeMode:
            case WeaponName.InstantKarmaProc:
            case WeaponName.Guitar:
            case WeaponName.GoldenPistol:
            case WeaponName.MinigunBw:
                return MecanimConstants.SolidActionTriggers.SufferFromBazookaId;

            case WeaponName.AssassinSword:
            case WeaponName.FatalKnifeTier1:
                return MecanimConstants.SolidActionTriggers.DefenselessId;

            case WeaponName.ShockGun:
            case WeaponName.ThunderBolt:
            case WeaponName.DogBite:
            case WeaponName.FatalKnifeTier2:
            case WeaponName.Fists:
                return MecanimConstants.SolidActionTriggers.SufferFromHandsId;

            case WeaponName.SpineGrenade:
            case WeaponName.IonicGrenade:
            case WeaponName.GrenadeStunning:
            case WeaponName.GrenadeLemon:
                return MecanimConstants.SolidActionTriggers.SufferFromGrenadeId;

            case WeaponName.ShotgunHook:
                return GetSufferActionFromShotgunHook(weaponAttackInfo.AttackType);

            default:
                return GetGenericSufferAction();
        }
    }

    public static bool HasFatalSufferAnimation(WeaponAttackInfo weaponAttackInfo)
    {
            // True for both fatal-knife tiers, while HasFatalSufferAction below is true only for
            // tier 1.
            return weaponAttackInfo.WeaponName == WeaponName.FatalKnifeTier1 ||
                   weaponAttackInfo.WeaponName == WeaponName.FatalKnifeTier2;
    }

    public static bool HasFatalSufferAction(WeaponAttackInfo weaponAttackInfo)
    {
            return weaponAttackInfo.WeaponName == WeaponName.FatalKnifeTier1;
    }

    public static MecanimParameter GetFatalSufferActionTrigger(WeaponAttackInfo weaponAttackInfo)
    {
        // Precondition: HasFatalSufferAction is true; any other weapon throws
        // InvalidOperationException.
        switch (weaponAttackInfo.WeaponName)
        {
            case WeaponName.FatalKnifeTier1:
                return MecanimConstants.SolidActionTriggers.DefenselessId;
            default:
                throw new System.InvalidOperationException(string.Format("There is no action animation for fatal death from {0}.", weaponAttackInfo.WeaponName));
        }
    }

    public static MecanimParameter GetFatalSufferStateTrigger(WeaponAttackInfo weaponAttackInfo)
    {
        // Only FatalKnifeTier2 gets its own kill state; every other weapon falls back to the plain
        // dead state.
        switch (weaponAttackInfo.WeaponName)
        {
            case WeaponName.FatalKnifeTier2:
                return MecanimConstants.StateTriggers.KilledWithFatalKnifeId;
            default:
                return MecanimConstants.StateTriggers.DeadId;
        }
    }

    public static float GetSufferingDuration(WeaponAttackInfo weaponAttackInfo)
    {
        // Unlisted weapons, FatalKnifeTier2 included, get 0.
        switch (weaponAttackInfo.WeaponName)
        {
            case WeaponName.FatalKnifeTier1:
            case WeaponName.AssassinSword:
                return 2.417f;
            case WeaponName.InstantKarmaProc:
            case WeaponName.Flamethrower:
            case WeaponName.IncenseBomb:
            case WeaponName.AcidGun:
            case WeaponName.MinigunBw:
            case WeaponName.GoldenPistol:
                return 0.9f;
            default:
                return 0;
        }
    }

    private static MecanimParameter GetGenericSufferAction()
    {
        // The integer Random.Range excludes 2, so each generic suffer trigger is chosen about half
        // the time.
        int actionIndex = Random.Range(0, 2);

        if (actionIndex == 1)
        {
            return MecanimConstants.BodyTopActionTriggers.SufferFromWeapon2Id;
        }

        return MecanimConstants.BodyTopActionTriggers.SufferFromWeapon1Id;
    }

    private static MecanimParameter GetSufferActionFromShotgunHook(WeaponAttackType attackType)
    {
        // Only the secondary ShotgunHook attack uses the hook suffer trigger; other attack types
        // get a generic suffer.
        if (attackType == WeaponAttackType.Secondary)
        {
            return MecanimConstants.SolidActionTriggers.SufferFromHookId;
        }

        return GetGenericSufferAction();
    }
}
