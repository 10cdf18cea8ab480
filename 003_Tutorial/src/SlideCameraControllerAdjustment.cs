/*
 * Adjusts anchor pivots with a slide controller alone: the desired pivot is clamped to the closest
 * available one, and updates move the controller to the given position.
 */
using UnityEngine;

public sealed class SlideCameraControllerAdjustment : CameraControllerAdjustment
{

    [SerializeField]
    private GameObjectXYSlideController cameraController;

    public override PivotInfo GetCameraPivot(PivotInfo desiredPivot)
    {
        return cameraController.GetClosestAvailablePivot(desiredPivot);
    }

    public override void UpdateCameraPivot(PivotInfo pivot)
    {
        cameraController.SetPositionFromControllerReferenceSpace(pivot.Position, true);
    }
}
