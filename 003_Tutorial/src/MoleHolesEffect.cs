/*
 * Places a TeleportationEffectObject at the initial position and has it show the move to the
 * target position. When it finishes, the effect returns it to VfxManager and only then calls
 * OnApplied.
 */
using UnityEngine;

public sealed class MoleHolesEffect : AnimatedSoldierEffect
{
    private readonly Vector3 initialPosition;
    private readonly Vector3 targetPosition;

    public MoleHolesEffect(BattleSoldierView target, Vector3 initialPosition, Vector3 targetPosition)
		: base(target, EffectType.MoleHoles)
    {
        this.initialPosition = initialPosition;
        this.targetPosition = targetPosition;
    }

    public override void Apply()
    {
        // The direct cast throws InvalidCastException if the VFX returned for this type is not a
        // TeleportationEffectObject.
        var fx = (TeleportationEffectObject)VfxManager.GetFx(EffectType);
        fx.transform.position = initialPosition;
        fx.FxFinished += Vfx_FxFinished;
        fx.ShowFx(targetPosition);
    }

    private void Vfx_FxFinished(ManagedVfx vfx)
    {
        vfx.FxFinished -= Vfx_FxFinished;
        VfxManager.PutFx(vfx);
        OnApplied();
    }
}
