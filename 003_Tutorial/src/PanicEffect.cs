/// <summary>
/// Continuous effect that takes a VFX from VfxManager on Apply, attaches it at the soldier's feet
/// bone, plays it, and calls Finish on it when discarded.
/// </summary>
public sealed class PanicEffect : BattleSoldierContinuousEffect
{
    private ManagedVfx vfx;

	public PanicEffect(BattleSoldierView target)
        : base(target, EffectType.Panic)
    {
    }

    public override void Apply()
    {
        base.Apply();
        vfx = VfxManager.GetFx(EffectType);
        // Reset does the attaching, so the first placement and later re-placements share one path;
        // it needs vfx to be set first.
        Reset();
        vfx.Play();
        OnApplied();
    }

    public override void Reset()
    {
        vfx.transform.parent = Target.AnimatedSoldier.Avatar.FootsBone;
        vfx.transform.localPosition = UnityEngine.Vector3.zero;
    }

    public override void Discard()
    {
        base.Discard();
        if (vfx != null)
        {
            this.vfx.Finish();
        }
        else
        {
            // Discard before Apply leaves vfx null and only logs a warning.
            Logger.LogWarning(string.Format("Can't discard effect {0} because it have not applied yet.", EffectType), "EFFECTS");
        }
    }
}
