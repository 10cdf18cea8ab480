/*
 * Continuous effect with no sound: it registers on the target and pins a visual effect at the foot
 * bone. Discard unregisters it and finishes the visual, or only logs a warning when no visual was
 * created.
 */
using UnityEngine;

public sealed class BlindnessEffect : BattleSoldierContinuousEffect
{
    private ManagedVfx vfx;

    public BlindnessEffect(BattleSoldierView target)
        : base(target, EffectType.Blindness)
    {
    }

    public override void Apply()
    {
        base.Apply();

        vfx = VfxManager.GetFx(EffectType);
        // Reset needs vfx to be set, so it must follow GetFx.
        Reset();
        vfx.Play();
        OnApplied();
    }

    public override void Reset()
    {
        vfx.transform.parent = Target.AnimatedSoldier.Avatar.FootsBone;
        vfx.transform.localPosition = Vector3.zero;
    }

    public override void Discard()
    {
        base.Discard();
        if (vfx != null)
        {
            vfx.Finish();
        }
        else
        {
            Logger.LogWarning(string.Format("Can't discard effect {0} because it have not applied yet.", EffectType), "EFFECTS");
        }
    }
}
