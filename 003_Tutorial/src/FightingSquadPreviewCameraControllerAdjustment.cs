/*
 * Snaps a desired camera position onto a movement line, then lets the slide controller clamp it to
 * the closest reachable pivot. The projection works in the XZ plane: the offset from the line
 * origin is projected onto the line direction along the camera's look direction, and the height
 * comes from the line rather than from the desired pivot.
 */
using Dranera.Utils.Unity;
using UnityEngine;

public sealed class FightingSquadPreviewCameraControllerAdjustment : CameraControllerAdjustment
{

    [SerializeField]
    private Transform camMovementLineOrigin;

    [SerializeField]
    private Transform camMovementLineEnd;

    [SerializeField]
    private Transform camLookDirectionOrigin;

    [SerializeField]
    private Transform camLookDirectionTarget;

    [SerializeField]
    private GameObjectXYSlideController cameraController;

    public override PivotInfo GetCameraPivot(PivotInfo desiredPivot)
    {
        // Only the position is moved onto the line; the rotation is kept from the desired pivot.
        Vector3 correctPivotPosition = GetProjectionToMovementLine(desiredPivot.Position);
        PivotInfo correctPivot = new PivotInfo(correctPivotPosition, desiredPivot.Rotation);

        return cameraController.GetClosestAvailablePivot(correctPivot);
    }

    public override void UpdateCameraPivot(PivotInfo pivot)
    {
        // The pivot's position alone is sent to the controller.
        cameraController.SetPositionFromControllerReferenceSpace(pivot.Position, true);
    }

    private Vector3 GetProjectionToMovementLine(Vector3 pivot)
    {
        Vector3 DiffToProjectPoint = pivot - camMovementLineOrigin.position;
        Vector3 camDirection = camLookDirectionTarget.position - camLookDirectionOrigin.position;
        Vector3 camMovementLineDirection = camMovementLineEnd.position - camMovementLineOrigin.position;

        Vector2 xzDiffToProjectPoint = new Vector2(DiffToProjectPoint.x, DiffToProjectPoint.z);
        Vector2 xzcamDirection = new Vector2(camDirection.x, camDirection.z);
        Vector2 xzCamMovementLineDirection = new Vector2(camMovementLineDirection.x, camMovementLineDirection.z);

        // Only X and Z take part, so the desired pivot's height has no effect on where it lands.
        Vector2 xzPoint = xzDiffToProjectPoint.Project(xzCamMovementLineDirection, xzcamDirection);
        // The Y term is the origin height plus the line's full height change, so every result sits
        // at the line end's height; for example, origin y 2 and end y 5 give y 5.
        return camMovementLineOrigin.position + new Vector3(xzPoint.x, camMovementLineDirection.y, xzPoint.y);
    }
}
