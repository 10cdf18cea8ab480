/*
 * Immutable snapshot of a slot's soldier, soldier pivot and preview camera pivot.
 * GetCameraLookTarget casts the preview camera's forward ray against a plane built at the soldier
 * pivot. That plane comes from the direction from the soldier to the point (0, 0.4, 0) and from
 * its cross product with the camera's forward. The method returns the point along the ray at the
 * reported distance.
 */
using Dranera.Utils.Unity;
using UnityEngine;

public sealed class SoldierDispositionInfo
{

    public SoldierDispositionInfo(ISoldierPassport soldierPassport, PivotInfo soldierPivot, PivotInfo previewCamPivot)
    {
        SoldierPassport = soldierPassport;

        PreviewCamPivot = previewCamPivot;
        SoldierPivot = soldierPivot;
    }

    /// <summary>
    /// Null when built for an empty slot, as SoldierSlot does.
    /// </summary>
    public ISoldierPassport SoldierPassport { get; private set; }

    public PivotInfo SoldierPivot { get; private set; }

    public PivotInfo PreviewCamPivot { get; private set; }

    public Vector3 GetCameraLookTarget()
    {
        var direction = new Vector3(0.0f, 0.4f, 0.0f) - SoldierPivot.Position;
        var previewCamDirection = PreviewCamPivot.GetForwardForGlobal();

        // The cross product is perpendicular to both the soldier direction and the camera forward.
        var normal = Vector3.Cross(direction, previewCamDirection);
        var plane = UnityExtension.CreatePlane(SoldierPivot.Position, normal, direction);

        var previewCamRay = new Ray(PreviewCamPivot.Position, previewCamDirection);

        float distance;
        plane.Raycast(previewCamRay, out distance);

        return PreviewCamPivot.Position + previewCamDirection * distance;
    }
}
