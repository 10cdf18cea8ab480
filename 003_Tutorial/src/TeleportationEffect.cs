/*
 * One-shot effect that places a TeleportationEffectObject at the initial position, has it show the
 * move to the target position, and reports applied when it finishes.
 */
using UnityEngine;

public sealed class TeleportationEffect : AnimatedSoldierEffect
{
    private readonly Vector3 initialPosition;
    private readonly Vector3 targetPosition;

    public TeleportationEffect(BattleSoldierView target, Vector3 initialPosition, Vector3 targetPosition)
        : base(target, EffectType.Teleportation)
    {
        this.initialPosition = initialPosition;
        this.targetPosition = targetPosition;
    }

    public override void Apply()
    {
        // The direct cast throws if the VFX returned for Teleportation is not a
        // TeleportationEffectObject.
        var fx = (TeleportationEffectObject)VfxManager.GetFx(EffectType);
        fx.transform.position = initialPosition;
        fx.FxFinished += Vfx_FxFinished;
        fx.ShowFx(targetPosition);
    }

    private void Vfx_FxFinished(ManagedVfx vfx)
    {
        vfx.FxFinished -= Vfx_FxFinished;
        OnApplied();
    }
}
