/*
 * A camera controller that, each time IsEnabled is set to true, snaps movingTransform once to
 * cameraPivot's position and rotation. It does not follow the pivot afterwards, and setting
 * IsEnabled to false only changes the flag.
 */
using UnityEngine;

public class GameObjectForcedPositioningController : CameraController
{
    [Tooltip("Target game object to apply positioning to.")]
    [SerializeField]
    private Transform movingTransform;

    [Tooltip("Target position pivot.")]
    [SerializeField]
    private Transform cameraPivot;

    [Tooltip("Value indicating whether the controller is currently active.")]
    [SerializeField]
    private bool isEnabled = true;

    public override bool IsEnabled
    {
        get
        {
            return isEnabled;
        }

        set
        {
            isEnabled = value;
            if (isEnabled)
            {
                ActivateController();
            }
        }
    }

    private void ActivateController()
    {
        movingTransform.position = cameraPivot.position;
        movingTransform.rotation = cameraPivot.rotation;
    }
}
