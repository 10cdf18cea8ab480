/// <summary>
/// Continuous resistance effect that plays a VFX at the soldier's feet bone from Apply until
/// Discard finishes it.
/// </summary>
public sealed class ResistanceEffect : BattleSoldierContinuousEffect
{
    private ManagedVfx vfx;

    public ResistanceEffect(BattleSoldierView target)
        : base(target, EffectType.Resistance)
    {
    }

    public override void Apply()
    {
        base.Apply();
        vfx = VfxManager.GetFx(EffectType);
        // Reset attaches the VFX to the feet bone at local zero before Play starts it.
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
        // vfx is null if Discard comes before Apply; in that case only a warning is logged.
        if (vfx != null)
        {
            this.vfx.Finish();
        }
        else
        {
            Logger.LogWarning(string.Format("Can't discard effect {0} because it have not applied yet.", EffectType), "EFFECTS");
        }
    }
}
