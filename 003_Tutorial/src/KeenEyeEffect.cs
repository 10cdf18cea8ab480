/*
 * Continuous effect that, for weapons in a fixed list, attaches a KeenEyeLaser on a new child
 * object of the soldier. For every weapon it sets the soldier's delay before attacking to half a
 * second. Reset rebuilds the laser only if one exists and the weapon still qualifies, and Discard
 * destroys it. The laser gets layer names to ignore: the actor's camp plus three fixed layers.
 */
using Dranera.Troopers.Common.Simulation;
using UnityEngine;

public sealed class KeenEyeEffect : BattleSoldierContinuousEffect
{
	private const float DELAY_BEFORE_SHOOT = 0.5f;

	/// <summary>
	/// Supplies the camp whose name becomes one of the laser's ignored layers.
	/// </summary>
	private readonly SoldierIdentity actorId;
	/// <summary>
	/// Null until Apply creates one for a supported weapon, and null again after Discard; Reset
	/// uses this to decide whether a laser should exist.
	/// </summary>
	private KeenEyeLaser laser;

    public KeenEyeEffect(BattleSoldierView target)
        : base(target, EffectType.KeenEye)
    {
		this.actorId = target.Identity;
    }

    public override void Apply()
    {
        base.Apply();
        if (CanWeaponHaveLaser(this.Target.AnimatedSoldier.CurrentWeapon))
        {
            Logger.Log(string.Format("Apply effect KeenEye for the {0}", Target.AnimatedSoldier.CurrentWeapon), "BATTLE");
            laser = CreateLaser();
            var ignoreLayers = GetLaserIgnoreLayers();
            laser.Initialize(this.Target.AnimatedSoldier, ignoreLayers);
        }
        else
        {
            Logger.Log(string.Format("DO NOT apply effect KeenEye for the {0}", Target.AnimatedSoldier.CurrentWeapon), "BATTLE");
        }

        // This runs whether or not a laser was created, so an unsupported weapon still gets the
        // 0.5 second delay.
        this.Target.AnimatedSoldier.DelayBeforeAttack = DELAY_BEFORE_SHOOT;
        OnApplied();
    }

    /// <summary>
    /// Replaces the laser only when one was created in Apply and the current weapon still
    /// supports it; no laser is added here otherwise.
    /// </summary>
    public override void Reset()
    {
        if (laser != null && CanWeaponHaveLaser(Target.AnimatedSoldier.CurrentWeapon))
        {
            laser.Destroy();
            laser = CreateLaser();
            var ignoreLayers = GetLaserIgnoreLayers();
            laser.Initialize(this.Target.AnimatedSoldier, ignoreLayers);
        }

        // The delay is reapplied on every Reset, with or without a laser.
        this.Target.AnimatedSoldier.DelayBeforeAttack = DELAY_BEFORE_SHOOT;
    }

    public override void Discard()
    {
        base.Discard();
        // Null when the weapon was unsupported at Apply, so there is nothing to destroy.
        if (this.laser != null)
        {
            laser.Destroy();
            laser = null;
        }
    }

    KeenEyeLaser CreateLaser()
    {
        // Parenting to the soldier makes the laser object follow it.
        GameObject laserObject = new GameObject("KeenEye");
        laserObject.transform.parent = Target.transform;
        // Besides returning the component, this stores it in the laser field.
        laser = laserObject.AddComponent<KeenEyeLaser>();

        return laser;
    }

    private string[] GetLaserIgnoreLayers()
    {
		// The camp enum's ToString name is used as a layer name, alongside WalkingDead, Loot and
		// Default.
		var ignoreLayers = new string[] { actorId.Camp.ToString(), "WalkingDead", "Loot", "Default"};
        return ignoreLayers;
    }

    private bool CanWeaponHaveLaser(WeaponName weaponName)
    {
        // Any WeaponName not listed falls to default and gets no laser, so a laser-capable weapon
        // must be added to this list.
        switch (weaponName)
        {
            case WeaponName.Pistol:
            case WeaponName.Rifle:
            case WeaponName.MachineGun:
            case WeaponName.SniperRifle:
            case WeaponName.LauncherGrenade:
            case WeaponName.PistolSignal:
            case WeaponName.GrenadeMolotov:
            case WeaponName.GrenadeRed:
            case WeaponName.Petard:
            case WeaponName.Flamethrower:
            case WeaponName.GrenadeBlue:
            case WeaponName.RageGrenade:
            case WeaponName.PistolPro:
            case WeaponName.RiflePro:
            case WeaponName.MachineGunPro:
            case WeaponName.SniperRiflePro:
            case WeaponName.GrenadeLauncherPro:
            case WeaponName.PistolElite:
            case WeaponName.RifleElite:
            case WeaponName.MachineGunElite:
            case WeaponName.SniperRifleElite:
            case WeaponName.GrenadeLauncherElite:
            case WeaponName.Crossbow:
            case WeaponName.Shotgun:
            case WeaponName.LauncherSingleRocket:
            case WeaponName.Harpoon:
            case WeaponName.Boomerang:
            case WeaponName.GrenadeSlow:
            case WeaponName.GrenadeAntidote:
            case WeaponName.GrenadeShock:
            case WeaponName.GrenadeRadiation:
            case WeaponName.Maul:
            case WeaponName.Trident:
            case WeaponName.Sickle:
            case WeaponName.ManAtArms:
                return true;
            default:
                return false;
        }
    }
}
