/*
 * Base for components that report a camera controller's starting progress value.
 */
using UnityEngine;

public abstract class CameraControllerInitialProgressProvider : MonoBehaviour
{
    public abstract float GetInitialProgress();
}
