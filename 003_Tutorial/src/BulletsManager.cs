/*
 * Pools bullet objects and chooses which pooled prefab an attack fires. Start builds the pool from
 * the inspector prefabs under poolRoot. GetBullet maps the attack to a resource name, takes an
 * object of that name from the pool, moves it under activeObjectsRoot and puts it on the "Bullet"
 * layer. PutBullet returns a bullet to the pool unless it is persistent. The name lookup goes by
 * attack type, then by weapon, and logs a warning and yields null for any combination it does not
 * list. Both public methods use the cache, so they only work after Start has run.
 */
using UnityEngine;

using Dranera.Troopers.Common.Simulation;

/// <summary>
/// Responsible for bullets caching and visualizing the bullets' launch.
/// </summary>
public sealed class BulletsManager : Singleton<BulletsManager>
{
    #region Inspector

    [Tooltip("Parent for all bullets, which are currently in pool.")]
    [SerializeField]
    private Transform poolRoot = null;

    [Tooltip("Parent for all bullets, which are not currently in pool.")]
    [SerializeField]
    private Transform activeObjectsRoot = null;

    [Tooltip("Array of all bullets' prefabs which are to be put in the pull at start.")]
    [SerializeField]
    private PoolItem[] objectsPrefabs = null;

    #endregion

    /// <summary>
    /// Null until Start runs; every GetBullet and PutBullet call goes through it.
    /// </summary>
    private CacheObjectsPool bulletsCache;

    private void Start()
    {
        bulletsCache = new CacheObjectsPool(poolRoot, objectsPrefabs);
    }

    #region Public

    /// <summary>
    /// Example: an RPG-7 primary attack maps to "Rocket", so a pooled Rocket is returned, moved out
    /// from under the pool root and set to the Bullet layer.
    /// </summary>
    public Bullet GetBullet(WeaponAttackInfo weaponAttackInfo)
    {
        string resourceName = GetResourceName(weaponAttackInfo);
        var bullet = (Bullet)bulletsCache.GetObject(resourceName);
        bullet.transform.parent = activeObjectsRoot;
        bullet.gameObject.layer = LayerMask.NameToLayer("Bullet");
        return bullet;
    }

    public void PutBullet(Bullet bullet)
    {
        // Persistent bullets are not handed back to the pool, so a later GetBullet cannot return
        // them.
        if (!bullet.IsPersistant)
            bulletsCache.PutObject(bullet);
    }

    #endregion

    #region Private

    private string GetResourceName(WeaponAttackInfo weaponAttackInfo)
    {
        // Only Primary and Secondary attack types have tables; any other type logs a warning
        // tagged BULLET_LAUNCHER and returns null.
        switch (weaponAttackInfo.AttackType)
        {
            case WeaponAttackType.Primary:
                return GetPrimaryAttackBulletResourceName(weaponAttackInfo.WeaponName);
            case WeaponAttackType.Secondary:
                return GetSecondaryAttackBulletResourceName(weaponAttackInfo.WeaponName);
            default:
                Logger.LogWarning(string.Format("There is no bullet prefab in the Resources folder for the weapon of type {0}, attack type {1}", weaponAttackInfo.WeaponName, weaponAttackInfo.AttackType), "BULLET_LAUNCHER");
                break;
        }
        return null;
    }

    private string GetPrimaryAttackBulletResourceName(WeaponName weaponName)
    {
        // Weapons that look alike share a prefab: the listed grenade launchers use their own enum
        // name as the resource name, the two Lemon variants reuse GrenadeLauncherLemon's prefab,
        // and rifles, machine guns and launchers map to a trail or rocket prefab by family. Any
        // weapon not listed logs a warning and returns null.
        switch (weaponName)
        {
            case WeaponName.GrenadeLauncherLemon:
            case WeaponName.GrenadeLauncherFlash:
            case WeaponName.GrenadeLauncherStun:
            case WeaponName.GrenadeLauncherVacuumgrenade:
            case WeaponName.GrenadeLauncherMolotov:
                // ToString on an enum gives the member name, so GrenadeLauncherMolotov resolves to
                // the resource "GrenadeLauncherMolotov".
                return weaponName.ToString();
            case WeaponName.GrenadeLauncherLemon2:
            case WeaponName.GrenadeLauncherLemonFromAssaultRifle:
                return WeaponName.GrenadeLauncherLemon.ToString();
            case WeaponName.SniperRifleAuroraA34:
            case WeaponName.SniperRifleTheStingerV19:
            case WeaponName.SniperRifleCentaur25R:
            case WeaponName.SniperRifleCentaur12R:
            case WeaponName.SniperRifleHanzo:
            case WeaponName.SniperRifleAmazon:
            case WeaponName.SniperRifleVictorVX3:
            case WeaponName.SniperRifleBestellerSBR2:
                return "BulletTrailWhite";
            case WeaponName.SniperRaneHarmony:
                return "DreddProjectile";
            case WeaponName.AssaultAK47:
            case WeaponName.AssaultRifleAKKA74U:
            case WeaponName.AssaultRifleAKS74U:
            case WeaponName.AssaultRifleM4A145:
            case WeaponName.AssaultRifleM16A4:
            case WeaponName.AssaultRifleFSIF2000:
            case WeaponName.AssaultRifleM14Defender:
            case WeaponName.AssaultRifleFN49:
            case WeaponName.AssaultRifleAR18:
            case WeaponName.AssaultRifleG3SG1:
            case WeaponName.AssaultRifleSigSG:
            case WeaponName.AssaultRifleMP5SD:
            case WeaponName.AssaultRifleMK17CQC:
                return "BulletTrailOrange";
            case WeaponName.LauncherSingleRocket:
            case WeaponName.LauncherSingleFireNgRPG7:
            case WeaponName.LauncherSingleFireCatfish:
                return "Rocket";
            case WeaponName.LauncherSingleFireLiliya:
            case WeaponName.LauncherSingleFireGikbarsh:
                return "Rocket2";
            case WeaponName.RemoteRocketLauncherWhale:
            case WeaponName.RemoteRocketLauncherLaurelCrown:
                return "JavelinMissile";
            case WeaponName.MachineMinigun:
            case WeaponName.LightMachineGunAxion:
            case WeaponName.LightMachineGunKEGCC38:
            case WeaponName.LightMachineGunPKM:
            case WeaponName.LightMachineGunNgM60E4:
            case WeaponName.IARLauncher:
                return "BulletTrailBrown";
            case WeaponName.HeavyMachineGunBGM:
                return "BulletTrailBlue";
            case WeaponName.OneShotLauncherSignalGun:
                return "SignalGunRocket";
            case WeaponName.GrenadeLauncherNapalm:
                return "GrenadeNapalm";
            case WeaponName.GrenadeLauncherShockingLauncher:
                return "GrenadeShockingLauncher";
            case WeaponName.MachineGatlingLaser:
                return "GatlingLaserProjectile";
            default:
                Logger.LogWarning(string.Format("There is no bullet prefab in the Resources folder for the weapon of type {0}, attack type {1}", weaponName, WeaponAttackType.Primary), "BULLET_LAUNCHER");
                break;
        }
        return null;
    }

    private string GetSecondaryAttackBulletResourceName(WeaponName weaponName)
    {
        string resourceName;
        // Only three weapons have a secondary projectile: the FSIF2000 fires "GrenadePoison", the
        // M14Defender fires "GrenadeMolotov" and the Hanzo sniper rifle fires "Hook". Every other
        // weapon logs a warning and yields null.
        switch (weaponName)
        {
            case WeaponName.AssaultRifleFSIF2000:
                resourceName = "GrenadePoison";
                break;
            case WeaponName.AssaultRifleM14Defender:
                resourceName = "GrenadeMolotov";
                break;
            case WeaponName.SniperRifleHanzo:
                resourceName = "Hook";
                break;
            default:
                Logger.LogWarning(string.Format("There is no bullet prefab in the Resources folder for the weapon of type {0}, attack type {1}", weaponName, WeaponAttackType.Secondary), "BULLET_LAUNCHER");
                resourceName = null;
                break;
        }
        return resourceName;
    }

    #endregion
}
