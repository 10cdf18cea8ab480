/*
 * Continuous effect that adds itself to the target's effect list if that type is not there yet,
 * then plays its VFX and sound at the feet bone. When the VFX finishes, the effect discards itself
 * and returns the VFX to VfxManager.
 */
using UnityEngine;

public sealed class ReflectDamageEffect : BattleSoldierContinuousEffect
{
    private ManagedVfx vfx;

	public ReflectDamageEffect(BattleSoldierView target)
        : base(target, EffectType.ReflectDamage)
    {
    }

    public override void Apply()
    {
        // If the target already has this effect type, no second VFX starts, but OnApplied still
        // fires below.
        if (!Target.Effects.HasEffect(EffectType))
        {
            Target.Effects.AddEffect(this);
            this.vfx = VfxManager.GetFx(EffectType);
            Reset();
            this.vfx.FxFinished += Vfx_FxFinished;
            this.vfx.Play();
            AudioController.Instance.PlayBattleSfx(AudioKeys.Battle.BattleSfx.ReflectDamage, this.Target.transform);
        }

        OnApplied();
    }

    public override void Reset()
    {
        // Unity's bool conversion is false for a null or destroyed object, so Reset before Apply
        // does nothing.
        if (this.vfx)
        {
            this.vfx.transform.parent = Target.AnimatedSoldier.Avatar.FootsBone;
            this.vfx.transform.localPosition = Vector3.zero;
        }
    }

    private void Vfx_FxFinished(ManagedVfx vfx)
    {
        vfx.FxFinished -= Vfx_FxFinished;
        Discard();
        VfxManager.PutFx(vfx);
    }
}
