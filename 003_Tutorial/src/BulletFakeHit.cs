/*
 * Stands in for a successful hit without dealing any damage. It plays the weapon's target-hit
 * sound at the bullet and the hit visual effect beside it. Apply ignores its target argument and
 * raises both completion events synchronously, ImpactFinished first, so listeners can continue at
 * once. IsHit still reports true, so callers treat it as a hit.
 */
using System;
using UnityEngine;

public sealed class BulletFakeHit : IHitImpact
{
    private readonly HitEffectsManager vfxManager;
    private readonly AudioController audioController;

    private readonly Transform bulletTransform;
    private readonly WeaponAttackInfo weaponAttackInfo;

    public BulletFakeHit(HitEffectsManager vfxManager, AudioController audioController, Transform bulletTransform, WeaponAttackInfo weaponAttackInfo)
    {
        this.vfxManager = vfxManager;
        this.audioController = audioController;
        this.bulletTransform = bulletTransform;
        this.weaponAttackInfo = weaponAttackInfo;
    }

    public event Action ImpactFinished;
    public event Action VisualizationFinished;

    public bool IsHit
    {
        get { return true; }
    }

    /// <summary>
    /// The target parameter is unused; both effects are placed from the bullet's transform instead.
    /// </summary>
    public void Apply(Vector3 target)
    {
        PlayHitSfx(bulletTransform);
        PlayHitVfx(bulletTransform);

        // No effect is awaited, so impact and visualization both count as finished as soon as the
        // effects are started.
        OnImpactFinished();
        OnVisualizationFinished();
    }

    private void PlayHitVfx(Transform pivot)
    {
        // The effect position is the bullet's position passed through AddY with the bullet's own
        // height negated, and it is given an identity rotation.
        var targetPosition = pivot.position.AddY(-pivot.position.y);
        vfxManager.PlayHitTargetFx(weaponAttackInfo, new PivotInfo(targetPosition, Quaternion.identity));
    }

    private void PlayHitSfx(Transform pivot)
    {
        // The sound key is chosen from the weapon attack info and played at the bullet's
        // transform.
        audioController.PlayBattleSfx(AudioKeys.Battle.GetTargetHitSfx(weaponAttackInfo), pivot);
    }

    private void OnImpactFinished()
    {
        // Copying the delegate before the null check keeps the invocation from racing with a
        // handler being removed in between.
        var handler = ImpactFinished;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnVisualizationFinished()
    {
        var handler = VisualizationFinished;
        if (handler != null)
        {
            handler();
        }
    }
}
