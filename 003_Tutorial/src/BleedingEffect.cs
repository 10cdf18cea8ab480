/// <summary>
/// Continuous effect that registers on the target, plays a bleeding sound and pins a visual effect
/// at the foot bone. Discard unregisters it and finishes the visual, or logs a warning if Apply
/// never ran.
/// </summary>
public sealed class BleedingEffect : BattleSoldierContinuousEffect
{
    private ManagedVfx vfx;

    public BleedingEffect(BattleSoldierView target)
        : base(target, EffectType.Bleeding)
    {
    }

    public override void Apply()
    {
        // Runs first, so a bleeding effect already on the soldier is discarded before this one
        // takes its place.
        base.Apply();
        PersistentGenericSingleton<AudioController>.Instance.PlayBattleSfx(AudioKeys.Battle.BattleSfx.Bleeding, Target.transform);

        vfx = VfxManager.GetFx(EffectType);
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
            vfx.Finish();
        }
        else
        {
            Logger.LogWarning(string.Format("Can't discard effect {0} because it have not applied yet.", EffectType), "EFFECTS");
        }
    }
}
