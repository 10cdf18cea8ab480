/*
 * One-shot effect that flies a ricochet projectile VFX from a start pivot to the target's
 * position, then plays the weapon's hit sound at the target and reports applied. Initialize must
 * run before Apply to supply the attack info and pivot. If no RicochetProjectileFlightVfx is
 * available, OnApplied fires at once without a sound.
 */
using Dranera.Troopers.Common.Simulation;
using UnityEngine;

public sealed class RicochetHitEffect : AnimatedSoldierEffect
{
    private WeaponAttackInfo weaponAttackInfo;
    private PivotInfo startPivot;
    private ManagedVfx vfx;

	public RicochetHitEffect(BattleSoldierView target)
        : base(target, EffectType.Ricochet)
    {
    }

    public void Initialize(WeaponAttackInfo weaponAttackInfo, PivotInfo startPivot)
    {
        this.weaponAttackInfo = weaponAttackInfo;
        this.startPivot = startPivot;
    }

    public override void Apply()
    {
        vfx = GetFx();
        if (vfx)
        {
            vfx.FxFinished += Vfx_FxFinished;
            vfx.Play();
        }
        else
        {
            OnApplied();
        }
    }

    private void Vfx_FxFinished(ManagedVfx vfx)
    {
        this.vfx.FxFinished -= Vfx_FxFinished;
		VfxManager.PutFx(vfx);
		AudioController.Instance.PlayBattleSfx(
            AudioKeys.Battle.GetWeaponHitEffectSfx(weaponAttackInfo.WeaponName),
            Target.transform);
        // Clearing the field lets the effect report applied without holding a VFX that has gone
        // back to the manager.
        this.vfx = null;
        OnApplied();
    }

    private RicochetProjectileFlightVfx GetFx()
    {
        // The as-cast yields null for a VFX of another type, and Apply handles that the same way
        // as a missing one.
        var ricochetVfx = VfxManager.GetFx(EffectType) as RicochetProjectileFlightVfx;
		if (ricochetVfx)
		{
            ricochetVfx.Initialize(this.startPivot, Target.transform.position, 300f);
        }

        return ricochetVfx;
    }
}
