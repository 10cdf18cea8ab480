/*
 * Each frame, enables or disables the base camera controller and gesture navigation to match UI
 * state: each is allowed only when no popup from either popup manager is open and the menu
 * controller permits it. While the camera manager reports a transition, both are left as they are.
 */
using UnityEngine;

public sealed class CameraControllingUIDependentValidation : MonoBehaviour
{
    private bool IsUIEnablesCameraControlling
    {
        get
        {
            return !IsAtLeastOnePopupEnabled && MenuScreensController.IsCameraControllerAllowed;
        }
    }

    private bool IsUIEnablesGestureNavigation
    {
        get
        {
            return !IsAtLeastOnePopupEnabled && MenuScreensController.IsGestureNavigationAllowed;
        }
    }

    private bool IsAtLeastOnePopupEnabled
    {
        get
        {
            // A popup from either popup system blocks both camera control and gesture navigation.
            return PopupManager.IsActiveAtLeastOne || PersistentGenericSingleton<CommonPopupManager>.Instance.IsActiveAtLeastOne();
        }
    }

    private MilitaryBaseCameraManager CameraManager
    {
        get
        {
            return Singleton<MilitaryBaseCameraManager>.Instance;
        }
    }

    private void Update()
    {
        if (!CameraManager.IsCameraInTransition)
        {
            SetEnabledCameraController(IsUIEnablesCameraControlling);
            SetEnabledGestureNavigation(IsUIEnablesGestureNavigation);
        }
    }

    private void SetEnabledCameraController(bool isEnabled)
    {
        // Writing only when the value differs keeps the manager's setter from being called every
        // frame.
        bool isCamControllerHasEnabledState = CameraManager.IsCameraControllerEnabled;
        if (isCamControllerHasEnabledState != isEnabled)
        {
            CameraManager.IsCameraControllerEnabled = isEnabled;
        }
    }

    private void SetEnabledGestureNavigation(bool isEnabled)
    {
        // Same compare-then-write approach as the camera controller, applied to gesture
        // navigation.
        bool isCamControllerHasEnabledState = CameraManager.IsGestureNavigationEnabled;
        if (isCamControllerHasEnabledState != isEnabled)
        {
            CameraManager.IsGestureNavigationEnabled = isEnabled;
        }
    }
}
