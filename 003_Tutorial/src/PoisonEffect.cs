/// <summary>
/// Continuous poison effect that shows a VFX at the soldier's feet bone from Apply until Discard
/// calls Finish on it.
/// </summary>
public sealed class PoisonEffect : BattleSoldierContinuousEffect
{
    private ManagedVfx effectObject;

    public PoisonEffect(BattleSoldierView target)
        : base(target, EffectType.Poison)
    {
    }

    public override void Apply()
    {
        base.Apply();
        effectObject = VfxManager.GetFx(EffectType);
        // Positioning happens before Play, so the object starts playing already at the feet bone.
        Reset();
        effectObject.Play();
        OnApplied();
    }

    public override void Reset()
    {
        effectObject.transform.parent = Target.AnimatedSoldier.Avatar.FootsBone;
        effectObject.transform.localPosition = UnityEngine.Vector3.zero;
    }

    public override void Discard()
    {
        base.Discard();
        // effectObject is null when Discard comes before Apply; only a warning is logged then.
        if (effectObject != null)
        {
            this.effectObject.Finish();
        }
        else
        {
            Logger.LogWarning(string.Format("Can't discard effect {0} because it have not applied yet.", EffectType), "EFFECTS");
        }
    }
}
