/*
 * Supplies the base-overview camera pivot. Until the slide controller has been seen enabled, the
 * pivot comes from the default transform; after that it is the controller pivot captured when the
 * controller was last disabled. Update polls the controller each frame, so the saved pivot follows
 * the user's sliding without any callback.
 */
using UnityEngine;

public sealed class BaseOverviewCameraPivot : CameraPivot
{

    [SerializeField]
    private Transform defaultCameraPivot;

    [SerializeField]
    private GameObjectXYSlideController camController;

    /// <summary>
    /// Set the first time the controller is seen enabled and not cleared in this class, so GetPivot
    /// does not return to the default transform after that.
    /// </summary>
    private bool isDefaultPivotReset;

    private bool wasCamControllerEnabled;
    private PivotInfo savedPivot = default(PivotInfo);

    public override PivotInfo GetPivot()
    {
        return isDefaultPivotReset ? savedPivot : new PivotInfo(defaultCameraPivot);
    }

    protected override void OnDrawGizmos()
    {
        if (camController)
        {
            var pivot = GetPivot();

            var currentMatrix = Gizmos.matrix;
            Gizmos.matrix = defaultCameraPivot.localToWorldMatrix;
            Gizmos.DrawIcon(pivot.Position, "Camera Icon");
            Gizmos.DrawFrustum(pivot.Position, 30.0f, 1.0f, 0.1f, 1.0f);
            Gizmos.matrix = currentMatrix;
        }
    }

    private void Update()
    {
        if (camController.IsEnabled)
        {
            isDefaultPivotReset = true;
            wasCamControllerEnabled = true;
        }
        else if (wasCamControllerEnabled)
        {
            // Captured only on the enabled-to-disabled transition, so the pivot is where the user
            // left the camera rather than a per-frame position.
            savedPivot = camController.Pivot;
            wasCamControllerEnabled = false;
        }
    }
}
