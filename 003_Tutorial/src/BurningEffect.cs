/// <summary>
/// Continuous effect whose type is chosen by the caller. Apply registers it, pins a visual effect
/// at the foot bone and starts the burned animation. Applied is raised only when the soldier's next
/// animation finishes, not straight away. Discard finishes the visual or logs a warning if it was
/// never applied.
/// </summary>
public class BurningEffect : BattleSoldierContinuousEffect
{
    private ManagedVfx vfx;

    public BurningEffect(BattleSoldierView target, EffectType effectType)
        : base(target, effectType)
    {
    }

    public override void Apply()
    {
        base.Apply();

        vfx = VfxManager.GetFx(this.EffectType);
        Reset();
        vfx.Play();
        // The handler is attached before the animation starts.
        Target.AnimatedSoldier.AnimationFinished += Actor_SufferEnded;
        Target.AnimatedSoldier.BecomeBurned();
    }

    public override void Reset()
    {
        vfx.transform.parent = this.Target.AnimatedSoldier.Avatar.FootsBone;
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

    private void Actor_SufferEnded(FightingAnimatedSoldier animatedSoldier)
    {
        // It detaches itself on the first call, so later animation finishes do not raise Applied
        // again.
        animatedSoldier.AnimationFinished -= Actor_SufferEnded;
        OnApplied();
    }
}
