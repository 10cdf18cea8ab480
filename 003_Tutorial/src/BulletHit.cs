/*
 * Shows a real bullet hit by adding its visual and sound effects to the shared hit handling in
 * Hit.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class BulletHit : Hit
{
    private readonly Transform bulletTransform;

    public BulletHit(
        Grid grid, HitEffectsManager vfxManager, AudioController audioController, Transform bulletTransform, IList<ShotDamage> damages, WeaponAttackInfo attackInfo, BattleSoldierView attacker)
            : base(grid, vfxManager, audioController, damages, attackInfo, attacker)
    {
        this.bulletTransform = bulletTransform;
    }

    /// <summary>
    /// The base Apply runs first; after that the inherited helpers play the visual effect at the
    /// target point and the sound at the bullet's transform.
    /// </summary>
    public override void Apply(Vector3 target)
    {
        base.Apply(target);
        PlayHitVfx(target);
        PlayHitSfx(bulletTransform);
    }
}
