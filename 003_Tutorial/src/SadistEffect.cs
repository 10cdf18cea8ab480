/// <summary>
/// Continuous effect that shows its VFX only while the soldier attacks. The constructor subscribes
/// to Attacking; each attack starts the VFX at the feet bone and waits for the next
/// AnimationFinished, which stops the VFX and returns it to VfxManager. Discard removes the
/// Attacking subscription.
/// </summary>
public sealed class SadistEffect : BattleSoldierContinuousEffect
{
    private ManagedVfx vfx;

	public SadistEffect(BattleSoldierView target)
        : base(target, EffectType.Sadist)
    {
        Target.AnimatedSoldier.Attacking += Actor_Attacking;
    }

    public override void Apply()
    {
        base.Apply();
        OnApplied();
    }

    public override void Discard()
    {
        base.Discard();

        // The target can be destroyed during battle, so we need to check for null.
        if (Target)
        {
            Target.AnimatedSoldier.Attacking -= Actor_Attacking;
        }
    }

    private void StartFx()
    {
        // A VFX still held from an attack whose animation has not finished is reused instead of
        // fetching another.
        if (vfx == null)
        {
            vfx = VfxManager.GetFx(EffectType);
        }

        vfx.transform.SetPivot(new PivotInfo(Target.AnimatedSoldier.Avatar.FootsBone), true);
        vfx.Play();
    }

    private void StopFx()
    {
        if (vfx)
        {
            vfx.Finish();
            VfxManager.PutFx(vfx);
            // Clearing the field makes the next attack fetch a fresh VFX.
            vfx = null;
        }
    }

    private void Actor_Attacking(FightingAnimatedSoldier actor)
    {
        // The handler removes itself when it runs, so each attack's VFX ends with the next
        // finished animation.
        Target.AnimatedSoldier.AnimationFinished += Actor_AnimationFinished;
        StartFx();
    }

    private void Actor_AnimationFinished(FightingAnimatedSoldier animatedSoldier)
    {
        Target.AnimatedSoldier.AnimationFinished -= Actor_AnimationFinished;
        StopFx();
    }
}
