/*
 * Describes one military-base camera position: its pivot source, id, field of view, and an
 * optional controller, default screen, fog and pivot adjustment. GetCurrentPivot passes the pivot
 * through the adjustment when one is set and caches the result. AcquireCamera enables the
 * controller, hands the cached pivot to the adjustment and plays the anchor's music; ReleaseCamera
 * disables the controller. Because AcquireCamera uses whatever GetCurrentPivot last cached, the
 * pivot should be resolved before the camera is acquired.
 */
using Dranera.Utils.Unity.Editor;
using UnityEngine;

public sealed class CameraAnchor : MonoBehaviour
{

    [SerializeField]
    private CameraPivot cameraPivot;

    [SerializeField]
    private MilitaryBaseCameraAnchorId id;

    [OptionalProperty]
    [SerializeField]
    private CameraController cameraController;

    [OptionalProperty]
    [SerializeField]
    private CameraAnchorDefaultScreen defaultUI;

    [OptionalProperty]
    [SerializeField]
    private LinearFogSettings fogSettings;

    [OptionalProperty]
    [SerializeField]
    private CameraControllerAdjustment cameraControllerAdjustment;

    [SerializeField]
    private float cameraFov = 45.0f;

    /// <summary>
    /// Last pivot produced by GetCurrentPivot; read by UpdateCameraPivot when the camera is
    /// acquired.
    /// </summary>
    private PivotInfo currentPivot;

    public MilitaryBaseCameraAnchorId Id { get { return id; } }

    public bool HasDefaultScreen { get { return defaultUI != null; } }

    public bool IsCameraControllerEnabled
    {
        get
        {
            // Unity's bool conversion makes a missing or destroyed controller count as disabled.
            return cameraController && cameraController.IsEnabled;
        }

        set
        {
            // The value is dropped when no controller is assigned.
            if (cameraController != null)
            {
                cameraController.IsEnabled = value;
            }
        }
    }

    public float CameraFov { get { return cameraFov; } }

    public PivotInfo GetCurrentPivot()
    {
        currentPivot = GetCurrentPivot(cameraPivot.GetPivot());
        return currentPivot;
    }

    public PivotInfo GetCurrentPivot(PivotInfo desiredPivot)
    {
        // With no adjustment, the desired pivot is used unchanged; either way the result is cached
        // in currentPivot.
        if (cameraControllerAdjustment)
        {
            currentPivot = cameraControllerAdjustment.GetCameraPivot(desiredPivot);
        }
        else
        {
            currentPivot = desiredPivot;
        }

        return currentPivot;
    }

    public void ShowDefaultScreen()
    {
        if (HasDefaultScreen)
        {
            defaultUI.ShowScreen();
        }
    }

    public void ApplyFogSettings(bool isAnimated)
    {
        if (fogSettings != null)
        {
            fogSettings.Apply(isAnimated);
        }
    }

    public void AcquireCamera()
    {
        SetEnabledCameraController(true);
        UpdateCameraPivot();
        PlayMusic();
    }

    public void ReleaseCamera()
    {
        SetEnabledCameraController(false);
        SaveCameraPivot();
    }

    private void SetEnabledCameraController(bool isEnabled)
    {
        if (cameraController != null)
        {
            cameraController.IsEnabled = isEnabled;
        }
    }

    private void UpdateCameraPivot()
    {
        if (cameraControllerAdjustment)
        {
            cameraControllerAdjustment.UpdateCameraPivot(currentPivot);
        }
    }

    private void PlayMusic()
    {
        // The music clip is chosen by this anchor's id.
        Singleton<MilitaryBaseSoundController>.Instance.PlayMusicClip(id);
    }

    private void SaveCameraPivot()
    {
    }
}
