/*
 * Continuous effect that registers on the target and then plays a sound and a visual effect
 * attached to the head bone. It also sets the avatar's animator speed to 2. Discard finishes the
 * visual and puts the animator speed back to 1.
 */
using UnityEngine;

public sealed class AnEyeForAnEyeEffect : BattleSoldierContinuousEffect
{
    private ManagedVfx vfx;

    public AnEyeForAnEyeEffect(BattleSoldierView target)
        : base(target, EffectType.AnEyeForAnEye)
    {
    }

    public override void Apply()
    {
        base.Apply();
        PersistentGenericSingleton<AudioController>.Instance.PlayBattleSfx(AudioKeys.Battle.BattleSfx.AnEyeForAnEye, Target.transform);

        vfx = VfxManager.GetFx(EffectType);
        // Reset reads vfx, so it can only run after GetFx has assigned it.
        Reset();
        vfx.Play();

        var animator = Target.AnimatedSoldier.Avatar.GetComponent<Animator>();
        animator.speed = 2.0f;
        OnApplied();
    }

    public override void Reset()
    {
        vfx.transform.parent = Target.AnimatedSoldier.Avatar.HeadBone;
        vfx.transform.localPosition = Vector3.zero;
        vfx.transform.localRotation = Quaternion.identity;
    }

    public override void Discard()
    {
        base.Discard();
        // vfx is null only when Discard comes before Apply. In that case the animator speed was
        // never raised and is left alone.
        if (vfx != null)
        {
            vfx.Finish();
            var animator = Target.AnimatedSoldier.Avatar.GetComponent<Animator>();
            animator.speed = 1.0f;
        }
        else
        {
            Logger.LogWarning(string.Format("Can't discard effect {0} because it have not applied yet.", EffectType), "EFFECTS");
        }
    }
}
