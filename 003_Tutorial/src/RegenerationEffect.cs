/// <summary>
/// One-shot effect that plays the regeneration sound and then a VFX attached at the feet bone at
/// unit local scale. When the VFX finishes, it is returned to VfxManager and the effect reports
/// applied.
/// </summary>
public sealed class RegenerationEffect : AnimatedSoldierEffect
{
	public RegenerationEffect(BattleSoldierView target)
        : base(target, EffectType.Regeneration)
    {
    }

    public override void Apply()
    {
        AudioController.Instance.PlayBattleSfx(AudioKeys.Battle.BattleSfx.Regeneration, this.Target.transform);
        ManagedVfx vfx = VfxManager.GetFx(EffectType);
        vfx.transform.parent = Target.AnimatedSoldier.Avatar.FootsBone;
		vfx.transform.localPosition = UnityEngine.Vector3.zero;
		vfx.transform.localScale = UnityEngine.Vector3.one;
		vfx.FxFinished += Vfx_FxFinished;
		vfx.Play();
    }

	private void Vfx_FxFinished(ManagedVfx vfx)
	{
        vfx.FxFinished -= Vfx_FxFinished;
        VfxManager.PutFx(vfx);
        // OnApplied comes after PutFx, so the effect counts as applied only once the VFX has
        // ended.
        OnApplied();
    }
}
