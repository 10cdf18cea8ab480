/*
 * Base for components that correct a desired camera pivot and push a pivot into a camera
 * controller, as CameraAnchor uses them.
 */
using UnityEngine;

public abstract class CameraControllerAdjustment : MonoBehaviour
{
    [Tooltip("Military base anchor id.")]
    [SerializeField]
    private MilitaryBaseCameraAnchorId anchorId;

    public abstract PivotInfo GetCameraPivot(PivotInfo desiredPivot);

    public abstract void UpdateCameraPivot(PivotInfo pivot);
}
