/// <summary>
/// One-shot effect that plays a reload VFX at the feet bone and reports applied when its FxFinished
/// event fires.
/// </summary>
public sealed class ReloadingEffect : AnimatedSoldierEffect
{
    public ReloadingEffect(BattleSoldierView target)
        : base(target, EffectType.Reloading)
    {
    }

    public override void Apply()
    {
        ManagedVfx vfx = VfxManager.GetFx(EffectType);
        vfx.transform.parent = Target.AnimatedSoldier.Avatar.FootsBone;
        vfx.transform.localPosition = UnityEngine.Vector3.zero;
        vfx.FxFinished += Vfx_FxFinished;
        vfx.Play();
    }

    private void Vfx_FxFinished(ManagedVfx vfx)
    {
        // Unsubscribing keeps a later FxFinished from the same object from calling OnApplied
        // again.
        vfx.FxFinished -= Vfx_FxFinished;
        OnApplied();
    }
}
