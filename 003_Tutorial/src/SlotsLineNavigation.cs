using UnityEngine;

/// <summary>
/// Helper handling the navigation by the opponent allied army line.
/// </summary>
public sealed class SlotsLineNavigation : MonoBehaviour
{
    private const float CAMERA_FOCUS_DURATION = 0.3f;
    private const float EPSILON = 0.01f;

    [Tooltip("Camera which is under control.")]
    [SerializeField]
    private Camera cam;

    [Tooltip("Pivot of the camera when it is not focused on some slot.")]
    [SerializeField]
    private Transform initialCameraPivot;

    /// <summary>
    /// Focus camera on the slot with passed pivot.
    /// </summary>
    public void Focus(PivotInfo cameraPivot)
    {
        FocusOnSlot(cameraPivot);
    }

    /// <summary>
    /// Release camera focus. The camera pivot will be a default.
    /// </summary>
    public void Release(bool isInstant = false)
    {
        ReleaseCameraFocus(isInstant);
    }

    private void ReleaseCameraFocus(bool isInstantRelease)
    {
        TweenCamera(new PivotInfo(initialCameraPivot), isInstantRelease);
    }

    private void TweenCamera(PivotInfo to, bool isInstant = false)
    {
        // If the camera is already almost at the pivot (closer than EPSILON), it snaps instead of
        // tweening; the rotation snaps too.
        if (Vector3.Distance(cam.transform.position, to.Position) < EPSILON || isInstant)
        {
            cam.transform.position = to.Position;
            cam.transform.rotation = to.Rotation;
        }
        else
        {
            // Move and rotate run as two separate iTweens of equal length; earlier tweens on the
            // camera are not stopped.
            iTween.MoveTo(cam.gameObject, to.Position, CAMERA_FOCUS_DURATION);
            iTween.RotateTo(cam.gameObject, to.Rotation.eulerAngles, CAMERA_FOCUS_DURATION);
        }
    }

    private void FocusOnSlot(PivotInfo cameraPivot)
    {
        TweenCamera(cameraPivot);
    }
}
