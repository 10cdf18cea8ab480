/// <summary>
/// One-shot effect that plays a shock VFX at the feet bone and reports applied only when its
/// FxFinished event fires.
/// </summary>
public sealed class ShockerEffect : AnimatedSoldierEffect
{
    public ShockerEffect(BattleSoldierView target)
        : base(target, EffectType.Shocker)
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
        // Removing the handler keeps a later finish of the same object from calling OnApplied
        // again.
        vfx.FxFinished -= Vfx_FxFinished;
        OnApplied();
    }
}
