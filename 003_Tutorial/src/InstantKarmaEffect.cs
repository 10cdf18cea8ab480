/*
 * Continuous effect that does nothing if one of its type is already on the target. Otherwise it
 * registers, plays a sound and a visual effect placed at the foot bone, and starts the
 * instant-karma animation if the soldier is alive. When the visual finishes, the effect discards
 * itself and only then raises Applied.
 */
using UnityEngine;

public sealed class InstantKarmaEffect : BattleSoldierContinuousEffect
{
    private readonly BattleSoldierView soldierView;
    private ManagedVfx vfx;

    public InstantKarmaEffect(BattleSoldierView target)
        : base(target, EffectType.InstantKarma)
    {
        this.soldierView = target;
    }

    public override void Apply()
    {
        // Unlike the base class, an existing effect is kept and this new one is dropped, without
        // ever raising Applied.
        if (Target.Effects.HasEffect(this.EffectType) == false)
        {
            base.Apply();
            PersistentGenericSingleton<AudioController>.Instance.PlayBattleSfx(AudioKeys.Battle.BattleSfx.InstantKarma, Target.transform, 0.3f);

            vfx = VfxManager.GetFx(EffectType);
            Reset();
            vfx.FxFinished += Vfx_FxFinished;
            vfx.Play();
            if (soldierView.IsAlive)
            {
                Target.AnimatedSoldier.InstantKarma();
            }
        }
    }

    public override void Reset()
    {
        vfx.transform.parent = Target.AnimatedSoldier.Avatar.FootsBone;
        vfx.transform.localPosition = Vector3.zero;
        // The transform.parent setter keeps world position, so the visual stays where the foot
        // bone was and no longer follows the soldier.
        vfx.transform.parent = null;
    }

    private void Vfx_FxFinished(ManagedVfx vfx)
    {
        this.vfx.FxFinished -= Vfx_FxFinished;
        Discard();
        OnApplied();
    }
}
