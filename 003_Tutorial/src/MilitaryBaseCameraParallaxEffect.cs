/*
 * Turns the camera-shift parallax on only when the feature configuration enables it, then keeps it
 * off while a camera navigation runs and turns it on again when the navigation finishes. When the
 * feature is disabled the shifter is turned off once and no events are subscribed.
 */
using System;
using UnityEngine;

public sealed class MilitaryBaseCameraParallaxEffect : MonoBehaviour
{
    [Tooltip(
        "Object responsible for camera shifting."
        )]
    [SerializeField]
    private GameObjectBoundedShifter cameraShifter;

    private MilitaryBaseCameraManager CameraManager
    {
        get { return Singleton<MilitaryBaseCameraManager>.Instance; }
    }

    private void Awake()
    {
        // The feature flag is read only here, so changing it later has no effect on this
        // component.
        if (ScriptableSingleton<FeatureConfiguration>.Instance.IsCameraParallaxEnabled) {
            CameraManager.NavigationStarted += CameraManager_NavigationStarted;
            CameraManager.NavigationFinished += CameraManager_NavigationFinished;
            cameraShifter.SetEnabled(true);
        } else {
            cameraShifter.SetEnabled(false);
        }
    }

    private void CameraManager_NavigationFinished()
    {
        cameraShifter.SetEnabled(true);
    }

    private void CameraManager_NavigationStarted()
    {
        cameraShifter.SetEnabled(false);
    }
}
