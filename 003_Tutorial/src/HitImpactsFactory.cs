using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds what happens where an attack of one weapon lands: a hit that shows its damages, a dodge
/// or a miss, or (for a shot that only looks like a hit) the hit's sound and effect alone.
/// </summary>
public sealed class HitImpactsFactory
{
    private readonly Grid grid;
    private readonly WeaponAttackInfo weaponAttackInfo;
    private readonly HitEffectsManager vfxManager;
    private readonly AudioController audioController;

    public HitImpactsFactory(Grid grid, WeaponAttackInfo weaponAttackInfo, HitEffectsManager vfxManager, AudioController audioController)
    {
        AssertUtils.NotNull(grid, "grid");

        this.grid = grid;
        this.weaponAttackInfo = weaponAttackInfo;
        this.vfxManager = vfxManager;
        this.audioController = audioController;
    }

    /// <summary>
    /// A blow that lands shows its damages; one that every soldier dodged shows the dodge.
    /// </summary>
    public IHitImpact GetMeleeHitImpact(BattleSoldierView attacker, IList<ShotDamage> damages)
    {
        AssertUtils.NotNull(damages, "damages");

        if (IsHit(damages))
        {
            return new Hit(grid, vfxManager, audioController, damages, weaponAttackInfo, attacker);
        }

        return new DodgedHit(grid, attacker, null, weaponAttackInfo, damages);
    }

    public IHitImpact GetBulletHitImpact(Transform bulletTransform, IList<ShotDamage> damages, BattleSoldierView attacker)
    {
        return new BulletHit(grid, vfxManager, audioController, bulletTransform, damages, weaponAttackInfo, attacker);
    }

    public IHitImpact GetFakeHitImpact(Transform bulletTransform)
    {
        return new BulletFakeHit(vfxManager, audioController, bulletTransform, weaponAttackInfo);
    }

    /// <summary>
    /// A bullet that flies past: with hints shown, logged dodges show as dodges and a shot with no
    /// damage at all as a miss over its target. A bullet without a miss behaviour only shows the
    /// dodges.
    /// </summary>
    public IHitImpact GetMissImpact(
        IMissedBulletBehaviour missedBulletBehaviour,
        BattleSoldierView attacker,
        BattleSoldierView target,
        IList<ShotDamage> damages,
        bool isShowHints)
    {
        AssertUtils.NotNull(damages, "damages");

        if (missedBulletBehaviour == null || (isShowHints && damages.Count > 0))
        {
            return new DodgedHit(grid, attacker, missedBulletBehaviour, weaponAttackInfo, isShowHints ? damages : new List<ShotDamage>());
        }

        return isShowHints
            ? new BulletMiss(missedBulletBehaviour, weaponAttackInfo, target)
            : new BulletMiss(missedBulletBehaviour, weaponAttackInfo);
    }

    public static bool IsHit(IEnumerable<ShotDamage> damages)
    {
        return damages.Any(damage => !damage.IsDodged);
    }
}
