/*
 * Continuous effect that registers on the target and pins a visual effect at the foot bone.
 * Discard unregisters it and finishes the visual, or logs a warning when Apply never created one.
 */
using UnityEngine;

public sealed class DefenselessEffect : BattleSoldierContinuousEffect
{
    private ManagedVfx effectObject;

    public DefenselessEffect(BattleSoldierView target)
        : base(target, EffectType.Defenseless)
    {
    }

    public override void Apply()
    {
        base.Apply();

        effectObject = VfxManager.GetFx(EffectType);
        // Reset reads effectObject, so it must come after GetFx.
        Reset();
        effectObject.Play();
        OnApplied();
    }

    public override void Reset()
    {
        effectObject.transform.parent = Target.AnimatedSoldier.Avatar.FootsBone;
        effectObject.transform.localPosition = Vector3.zero;
    }

    public override void Discard()
    {
        base.Discard();
        if (effectObject != null)
        {
            effectObject.Finish();
        }
        else
        {
            Logger.LogWarning(string.Format("Can't discard effect {0} because it have not applied yet.", EffectType), "EFFECTS");
        }
    }
}
