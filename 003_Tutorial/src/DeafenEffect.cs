/*
 * Continuous effect that puts the soldier into its stun animation and pins a visual effect at the
 * foot bone. Discard returns the soldier to its steady animation and finishes the visual.
 */
using UnityEngine;

public sealed class DeafenEffect : BattleSoldierContinuousEffect
{
    private ManagedVfx vfx;

    public DeafenEffect(BattleSoldierView target)
        : base(target, EffectType.Deafen)
    {
    }

    public override void Discard()
    {
        base.Discard();
        // Runs even when vfx is null, that is, when Discard comes before Apply.
        Target.AnimatedSoldier.StartSteady();
        if (vfx != null)
        {
            vfx.Finish();
        }
        else
        {
            Logger.LogWarning(string.Format("Can't discard effect {0} because it have not applied yet.", EffectType), "EFFECTS");
        }
    }

    public override void Reset()
    {
        // Reset restarts the stun as well as moving the visual, so every Reset call starts the
        // stun again.
        Target.AnimatedSoldier.StartStun();
        vfx.transform.parent = Target.AnimatedSoldier.Avatar.FootsBone;
        vfx.transform.localPosition = Vector3.zero;
    }

    public override void Apply()
    {
        base.Apply();

        vfx = VfxManager.GetFx(EffectType);
        Reset();
        vfx.Play();
        OnApplied();
    }
}
