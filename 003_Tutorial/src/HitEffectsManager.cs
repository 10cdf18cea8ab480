/*
 * Pools hit and miss effects and plays the one that fits an attack at a given pivot. Start builds
 * the cache from the inspector prefabs. The two public methods look up a target-hit or a miss
 * resource name for the weapon, fetch that effect from the cache under activeObjectsRoot and play
 * it. When the effect reports FxFinished, it goes back to the cache. A weapon with no mapped name
 * plays nothing, and the cache must already exist, so calls only work after Start.
 */
using UnityEngine;

using Dranera.Troopers.Common.Simulation;

/// <summary>
/// Responsible for caching and visualizing hit effects.
/// </summary>
public sealed class HitEffectsManager : Singleton<HitEffectsManager>
{
    #region Inspector

    [SerializeField]
    private Transform poolRoot = null;

    [SerializeField]
    private Transform activeObjectsRoot = null;

    [SerializeField]
    private PoolItem[] prefabs = null;

    #endregion

    private CacheObjectsPool cache;

    #region Unity messages

    private void Start()
    {
        cache = new CacheObjectsPool(poolRoot, prefabs);
    }

    #endregion

    #region Public

    public void PlayHitTargetFx(WeaponAttackInfo weaponAttackInfo, PivotInfo pivot)
    {
        // Example: an RPG-7 primary attack that hits a soldier plays "RocketHit2", while the same
        // attack striking the environment plays "RocketMiss".
        var effect = GetEffect(weaponAttackInfo, true);
        // Unity's bool conversion on a component is false for null, which is what GetEffect
        // returns when no effect is mapped.
        if (effect)
            PlayEffect(effect, pivot);
    }

    public void PlayHitEnvironmentFx(WeaponAttackInfo weaponAttackInfo, PivotInfo pivot)
    {
        var effect = GetEffect(weaponAttackInfo, false);
        if (effect)
            PlayEffect(effect, pivot);
    }

    #endregion

    #region Private

    private BulletHitEffect GetEffect(WeaponAttackInfo weaponAttackInfo, bool wasTargetHit)
    {
        string resourceName = wasTargetHit ? GetHitEffectName(weaponAttackInfo) : GetMissEffectName(weaponAttackInfo.WeaponName);
        // Returning before the cache lookup keeps unmapped weapons from asking the pool for a
        // nameless object.
        if (string.IsNullOrEmpty(resourceName))
            return null;
        var effect = (BulletHitEffect)cache.GetObject(resourceName);
        effect.transform.parent = activeObjectsRoot;
        return effect;
    }

    private string GetHitEffectName(WeaponAttackInfo weaponAttackInfo)
    {
        // Grenades and launchers get their own explosions, and several fire-based launchers share
        // "NapalmLaucherHit". The two rifles with grenade attachments decide by attack type.
        // Weapons not listed fall out of the switch with null and show no hit effect.
        switch (weaponAttackInfo.WeaponName)
        {
            case WeaponName.GrenadeLauncherFlash:
                return "GrenadeFlashHit";
            case WeaponName.GrenadeLauncherLemon2:
            case WeaponName.GrenadeLauncherLemonFromAssaultRifle:
            case WeaponName.GrenadeLauncherLemon:
                return "GrenadeLemonHit";
            case WeaponName.GrenadeLauncherStun:
                return "GrenadeStunHit";
            case WeaponName.GrenadeLauncherMolotov:
                return "GrenadeMolotovHit";
            case WeaponName.LauncherSingleFireCatfish:
            case WeaponName.GrenadeLauncherNapalm:
            case WeaponName.LauncherSingleFireGikbarsh:
            case WeaponName.RemoteRocketLauncherLaurelCrown:
                return "NapalmLaucherHit";
            case WeaponName.OneShotLauncherSignalGun:
                return "SignalRocketHit";
            case WeaponName.GrenadeLauncherShockingLauncher:
                return "ShockingLauncherHit";
            case WeaponName.SniperRifleVictorVX3:
                return "Magnum2Hit";
            case WeaponName.LauncherSingleFireNgRPG7:
                return "RocketHit2";
            case WeaponName.LauncherSingleFireLiliya:
            case WeaponName.RemoteRocketLauncherWhale:
                return "RocketHit3";
            case WeaponName.GrenadeLauncherVacuumgrenade:
                return "GrenadeVacuumHit";
            case WeaponName.AssaultRifleFSIF2000:
                return GetAssaultRifleF2000Hit(weaponAttackInfo);
            case WeaponName.AssaultRifleM14Defender:
                return GetAssaultRifleM14Hit(weaponAttackInfo);
        }
        return null;
    }

    private static string GetAssaultRifleM14Hit(WeaponAttackInfo weaponAttackInfo)
    {
        string resourceName;
        // Primary M14 fire has no target hit effect; only its secondary attack shows the Molotov
        // hit.
        if (weaponAttackInfo.IsPrimaryAttack)

            resourceName = null;
        else
            resourceName = "GrenadeMolotovHit";
        return resourceName;
    }

    private static string GetAssaultRifleF2000Hit(WeaponAttackInfo weaponAttackInfo)
    {
        string resourceName;
        // Same split as the M14: the primary attack shows nothing, and the secondary attack shows
        // the poison grenade hit.
        if (weaponAttackInfo.IsPrimaryAttack)
            resourceName = null;
        else
            resourceName = "GrenadePoisonHit";
        return resourceName;
    }

    private static string GetLauncherSingleRocketHit()
    {
        // Random.Range with integer bounds excludes the upper bound, so this yields 0 or 1, and
        // each rocket hit name comes up about half the time.
        int random = UnityEngine.Random.Range(0, 2);
        if (random == 0)
            return "RocketHit1";
        return "RocketHit2";
    }

    private string GetMissEffectName(WeaponName weapon)
    {
        // Rocket launchers share one miss effect, and the signal gun reuses its hit effect for
        // misses. The listed bullet and grenade weapons use "BulletMiss", and any other weapon
        // gets null and plays nothing.
        switch (weapon)
        {
            case WeaponName.LauncherSingleFireNgRPG7:
            case WeaponName.LauncherSingleFireLiliya:
            case WeaponName.RemoteRocketLauncherWhale:
            case WeaponName.LauncherSingleFireCatfish:
            case WeaponName.LauncherSingleFireGikbarsh:
            case WeaponName.RemoteRocketLauncherLaurelCrown:
                return "RocketMiss";
            case WeaponName.OneShotLauncherSignalGun:
                return "SignalRocketHit";
            case WeaponName.GrenadeLauncherLemon2:
            case WeaponName.GrenadeLauncherShockingLauncher:
            case WeaponName.GrenadeLauncherNapalm:
            case WeaponName.GrenadeLauncherLemonFromAssaultRifle:
            case WeaponName.AssaultRifleAKKA74U:
            case WeaponName.AssaultRifleAKS74U:
            case WeaponName.AssaultRifleM4A145:
            case WeaponName.AssaultRifleM16A4:
            case WeaponName.AssaultRifleFSIF2000:
            case WeaponName.AssaultRifleM14Defender:
            case WeaponName.AssaultRifleFN49:
            case WeaponName.LightMachineGunAxion:
            case WeaponName.LightMachineGunKEGCC38:
            case WeaponName.LightMachineGunPKM:
            case WeaponName.LightMachineGunNgM60E4:
            case WeaponName.HeavyMachineGunBGM:
            case WeaponName.IARLauncher:
            case WeaponName.AssaultRifleAR18:
            case WeaponName.AssaultRifleG3SG1:
            case WeaponName.AssaultRifleSigSG:
            case WeaponName.AssaultRifleMP5SD:
            case WeaponName.MachineGatlingLaser:
            case WeaponName.AssaultRifleMK17CQC:
            case WeaponName.SniperRifleAuroraA34:
            case WeaponName.SniperRifleTheStingerV19:
            case WeaponName.SniperRifleCentaur25R:
            case WeaponName.SniperRifleCentaur12R:
            case WeaponName.SniperRifleHanzo:
            case WeaponName.SniperRifleAmazon:
            case WeaponName.SniperRifleVictorVX3:
            case WeaponName.SniperRifleBestellerSBR2:
            case WeaponName.SniperRaneHarmony:
                return "BulletMiss";
            default:
                return null;
        }
    }

    private void PlayEffect(BulletHitEffect vfx, PivotInfo pivot)
    {
        // The handler is attached for each play so that the finished effect is returned to the
        // pool.
        vfx.FxFinished += Effect_FxFinished;
        vfx.transform.SetPivot(pivot, true);
        vfx.Play();
    }

    private void PutEffect(BulletHitEffect vfx)
    {
        cache.PutObject(vfx);
    }

    #endregion

    #region Event handling

    private void Effect_FxFinished(BulletHitEffect vfx)
    {
        // Pooled effects are reused, and PlayEffect subscribes again on each use; detaching here
        // keeps a single play from returning the same object to the cache twice.
        vfx.FxFinished -= Effect_FxFinished;
        PutEffect(vfx);
    }

    #endregion
}
