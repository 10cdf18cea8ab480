/// <summary>
/// Continuous effect that plays a provocation sound and VFX at the soldier's feet and calls Provoke
/// on the soldier. OnApplied waits for the VFX's FxFinished event, while Discard later calls Finish
/// on the same VFX.
/// </summary>
public sealed class ProvocationEffect : BattleSoldierContinuousEffect
{
    private ManagedVfx vfx;

	public ProvocationEffect(BattleSoldierView target)
        : base(target, EffectType.Provocation)
    {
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
            // Reached only when Discard comes before Apply.
            Logger.LogWarning(string.Format("Can't discard effect {0} because it have not applied yet.", EffectType), "EFFECTS");
        }
    }

    public override void Apply()
    {
        base.Apply();
        AudioController.Instance.PlayBattleSfx(AudioKeys.Battle.BattleSfx.Provocation, Target.transform);
        vfx = VfxManager.GetFx(EffectType);
        Reset();
        vfx.FxFinished += Vfx_FxFinished;
        vfx.Play();
        // Provoke runs right after the VFX starts, without waiting for it to finish.
        Target.AnimatedSoldier.Provoke();
    }

    public override void Reset()
    {
        vfx.transform.parent = Target.AnimatedSoldier.Avatar.FootsBone;
        vfx.transform.localPosition = UnityEngine.Vector3.zero;
    }

    private void Vfx_FxFinished(ManagedVfx vfx)
    {
        // The field refers to the object that raised the event, so this removes the subscription
        // made in Apply.
        this.vfx.FxFinished -= Vfx_FxFinished;
        OnApplied();
    }
}
