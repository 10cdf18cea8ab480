/*
 * Switches the battle camera between four control modes by turning the auto-focus controller,
 * pinch zoom, sliding with rotation calibration, manual rotation and a feature-gated shake effect
 * on or off. SetCameraControllingState records the mode in State and then applies it. Touch
 * gestures hand control to the player only while State is AutoFocusPlusManualControlling and no
 * common popup is open. With resumeAutoFocusAfterInteraction set, that mode is kept and the drag
 * and pinch end handlers start a coroutine that restarts auto-focus after freezeTime seconds
 * without a new gesture; otherwise the first gesture switches to ManualControlling for good.
 */
using System;
using System.Collections;
using UnityEngine;

public sealed class BattleCameraManager : Singleton<BattleCameraManager>
{
    /// <summary>
    /// Set of possible camera's controlling states.
    /// </summary>
    public enum CameraControllingState
    {
        /// <summary>
        /// Values start at 1, so State holds 0 until SetCameraControllingState is first called; 0
        /// matches no member, and no gesture handler acts on it.
        /// </summary>
        Static = 1,
        ManualControlling = 2,
        /// <summary>
        /// Applies the same components as AutoFocus; the difference is only in the gesture
        /// handlers, which react to this state alone.
        /// </summary>
        AutoFocusPlusManualControlling = 3,
        AutoFocus = 4
    }

    [Tooltip("Object performing camera auto-focusing on the \"main action\" (i.e. holding all the soldiers in camera's FOV) of the battle,  if player doesn't control the camera manually.")]
    [SerializeField]
    private CameraAutoFocusController cameraAutoFocusController;

    [Tooltip("Object controlling camera's normalized position on the curve,  representing all possible camera's positions in the scene.")]
    [SerializeField]
    private AnimationNormalizedPositionController normalizedPositionController;

    [Tooltip("Object responsible for manual controlling of a camera using pinch gestures.")]
    [SerializeField]
    private NormalizedValueChangePinching cameraPinchController;

    [Tooltip("Object providing the functionality for player's manual controlling of the camera's rotation.")]
    [SerializeField]
    private GameObjectYRotationController cameraRotationController;

    [Tooltip("Object which can perform camera shaking.")]
    [SerializeField]
    private GameObjectShaker cameraShaker;

    [Tooltip("Effect of shaking camera in battle.")]
    [SerializeField]
    private GameObjectShaker shakyCameraFx;

    [Tooltip("Object providing the functionality to fade in/out the picture, rendered by this camera.")]
    [SerializeField]
    private FadingCamera targetCamera;

    [Tooltip("Object responsible for camera shifting.")]
    [SerializeField]
    private GameObjectBoundedShifter cameraParallax;

    [Tooltip("Object responsible for camera sliding.")]
    [SerializeField]
    private GameObjectAnimationSlideController cameraSlide;

    [Tooltip("Object responsible for calibration of camera rotation when player takes manual control.")]
    [SerializeField]
    private BattleCameraRotationCalibration rotationCalibration;

    [Tooltip("Specifies if auto-focus should be resumed after specified time, if the player gave up manipulating camera.")]
    [SerializeField]
    private bool resumeAutoFocusAfterInteraction;

    [Tooltip("Period of time (specified in seconds), which must pass after the last players camera-controlling input, for the camera to begin auto-focusing.")]
    [SerializeField]
    private float freezeTime = 2f;

    private float timePassedToGiveUpControl;

    /// <summary>
    /// Set between a drag or pinch start and its end, only when resumption is on; a pending wait
    /// stops as soon as it sees this flag.
    /// </summary>
    private bool gestureInProgress;

    /// <summary>
    /// Focus speed read from the controller in Start and written back each time auto-focus is
    /// started.
    /// </summary>
    private float defaultAutoFocusSpeed;

    public float FreezeTime
    {
        get
        {
            return freezeTime;
        }
        set
        {
            // Negative delays become zero, e.g. -1.5 is stored as 0, which makes the wait restart
            // auto-focus at once when a gesture ends.
            freezeTime = value < 0f ? 0f : value;
        }
    }

    public FadingCamera FadingCamera
    {
        get
        {
            return targetCamera;
        }
    }

    public CameraControllingState State
    {
        get;
        private set;
    }

    private bool IsBlockedByPopups
    {
        get
        {
            // While any common popup is open, every gesture handler here ignores input.
            return PersistentGenericSingleton<CommonPopupManager>.Instance.IsActiveAtLeastOne();
        }
    }

    private void Start()
    {
        defaultAutoFocusSpeed = cameraAutoFocusController.FocusSpeed;
        // Parallax is set once from the feature configuration and is not changed by any control
        // mode.
        cameraParallax.SetEnabled(ScriptableSingleton<FeatureConfiguration>.Instance.IsCameraParallaxEnabled);
    }

    private void OnEnable()
    {
        // Begin events are always needed to hand control to the player; end events matter only
        // when auto-focus is to resume.
        FingerGestures.OnDragBegin += FingerGestures_OnDragBegin;
        FingerGestures.OnPinchBegin += FingerGestures_OnPinchBegin;

        if (resumeAutoFocusAfterInteraction)
        {
            FingerGestures.OnDragEnd += FingerGestures_OnDragEnd;
            FingerGestures.OnPinchEnd += FingerGestures_OnPinchEnd;
        }
    }

    private void OnDisable()
    {
        FingerGestures.OnDragBegin -= FingerGestures_OnDragBegin;
        FingerGestures.OnPinchBegin -= FingerGestures_OnPinchBegin;

        if (resumeAutoFocusAfterInteraction)
        {
            FingerGestures.OnDragEnd -= FingerGestures_OnDragEnd;
            FingerGestures.OnPinchEnd -= FingerGestures_OnPinchEnd;
        }
    }

    /// <summary>
    /// State is recorded before the mode is applied, so anything checking State sees the new mode;
    /// a value outside the four members only updates State.
    /// </summary>
    public void SetCameraControllingState(CameraControllingState cameraControllingState)
    {
        this.State = cameraControllingState;
        switch (cameraControllingState)
        {
            case CameraControllingState.AutoFocus:
                this.ActivateAutoFocus();
                break;
            case CameraControllingState.ManualControlling:
                this.ActivateManualControlling();
                break;
            case CameraControllingState.AutoFocusPlusManualControlling:
                this.ActivateAutoFocussingAndManualControlling();
                break;
            case CameraControllingState.Static:
                this.DisableCameraMovement();
                break;
        }
    }

    public void ShakeCamera(float duration)
    {
        cameraShaker.StartShake(1f, duration);
    }

    public void SetFogEnabled(bool isFogEnabled)
    {
        // Fog changes only if the camera object carries a CameraFogActivator; otherwise the call
        // does nothing.
        CameraFogActivator cameraFogActivator = targetCamera.GetComponent<CameraFogActivator>();

        if (cameraFogActivator)
        {
            cameraFogActivator.isFogOn = isFogEnabled;
        }
    }

    /// <summary>
    /// Serves both the ManualControlling state and a gesture that takes over temporarily while
    /// State stays AutoFocusPlusManualControlling; manual rotation is left as it was.
    /// </summary>
    private void ActivateManualControlling()
    {
        this.StopAutoFocusing();
        this.SetEnabledManualZoomControlling(true);
        this.SetEnabledManualSliding(true);
        this.EnableShakyCamera();
    }

    private void ActivateAutoFocussingAndManualControlling()
    {
        this.StartAutoFocusing(defaultAutoFocusSpeed);
        this.SetEnabledManualRotationControlling(false);
        this.SetEnabledManualZoomControlling(false);
        this.SetEnabledManualSliding(false);
        this.EnableShakyCamera();
    }

    private void ActivateAutoFocus()
    {
        this.StartAutoFocusing(defaultAutoFocusSpeed);
        this.SetEnabledManualRotationControlling(false);
        this.SetEnabledManualZoomControlling(false);
        this.SetEnabledManualSliding(false);
        this.EnableShakyCamera();
    }

    /// <summary>
    /// Turns off every input path and auto-focus and, unlike the other modes, stops the battle
    /// shake effect; BattleCameraTweenTransform sets this state before each camera move.
    /// </summary>
    private void DisableCameraMovement()
    {
        this.SetEnabledManualRotationControlling(false);
        this.SetEnabledManualZoomControlling(false);
        this.SetEnabledManualSliding(false);
        this.StopAutoFocusing();
        this.DisableShakyCamera();
    }

    private void SetEnabledManualRotationControlling(bool isEnabled)
    {
        cameraRotationController.IsEnabled = isEnabled;
    }

    private void SetEnabledManualZoomControlling(bool isEnabled)
    {
        cameraPinchController.IsTrackingInput = isEnabled;
    }

    /// <summary>
    /// Sliding and rotation calibration are switched together, and disabling calibration also stops
    /// a calibration in progress.
    /// </summary>
    private void SetEnabledManualSliding(bool isEnabled)
    {
        cameraSlide.IsEnabled = isEnabled;
        rotationCalibration.IsEnabled = isEnabled;
    }

    /// <summary>
    /// Restores the default speed before starting and re-enables the normalized position
    /// controller, which StopAutoFocusing leaves as it is.
    /// </summary>
    private void StartAutoFocusing(float foxusSpeed)
    {
        cameraAutoFocusController.FocusSpeed = foxusSpeed;
        cameraAutoFocusController.StartAutoFocusing();
        normalizedPositionController.IsEnabled = true;
    }

    private void StopAutoFocusing()
    {
        cameraAutoFocusController.StopAutoFocusing();
    }

    private void EnableShakyCamera()
    {
        if (ScriptableSingleton<FeatureConfiguration>.Instance.IsBattleShakyCameraEnabled)
        {
            shakyCameraFx.StartShake(1f);
        }
    }

    private void DisableShakyCamera()
    {
        if (ScriptableSingleton<FeatureConfiguration>.Instance.IsBattleShakyCameraEnabled)
        {
            shakyCameraFx.StopShake();
        }
    }

    /// <summary>
    /// Counts frame time up to delay (e.g. 2 s at 60 fps is about 120 frames) and gives up once a
    /// new gesture starts or the mode leaves AutoFocusPlusManualControlling.
    /// </summary>
    private IEnumerator WaitAndStartAutoFocusing(float delay)
    {
        timePassedToGiveUpControl = 0f;
        while (timePassedToGiveUpControl < delay)
        {
            if (gestureInProgress || State != CameraControllingState.AutoFocusPlusManualControlling)
            {
                yield break;
            }
            timePassedToGiveUpControl += Time.deltaTime;
            yield return null;
        }

        // On the frame the delay is reached, the loop exits without its inner check, so the same
        // conditions are tested here before auto-focus restarts.
        if (!gestureInProgress && State == CameraControllingState.AutoFocusPlusManualControlling)
        {
            StartAutoFocusing(defaultAutoFocusSpeed);
        }

        yield break;
    }

    /// <summary>
    /// With resumption on, State stays AutoFocusPlusManualControlling while the manual components
    /// run, which keeps the end handlers working; with it off, the state changes to
    /// ManualControlling for good.
    /// </summary>
    private void FingerGestures_OnPinchBegin(Vector2 fingerPos1, Vector2 fingerPos2)
    {
        if (State == CameraControllingState.AutoFocusPlusManualControlling && !IsBlockedByPopups)
        {
            if (resumeAutoFocusAfterInteraction)
            {
                gestureInProgress = true;
                ActivateManualControlling();
            }
            else
            {
                SetCameraControllingState(CameraControllingState.ManualControlling);
            }
        }
    }

    private void FingerGestures_OnDragBegin(Vector2 fingerPos, Vector2 startPos)
    {
        if (State == CameraControllingState.AutoFocusPlusManualControlling && !IsBlockedByPopups)
        {
            if (resumeAutoFocusAfterInteraction)
            {
                gestureInProgress = true;
                ActivateManualControlling();
            }
            else
            {
                SetCameraControllingState(CameraControllingState.ManualControlling);
            }
        }
    }

    /// <summary>
    /// Clears the gesture flag and schedules the resume wait; each end event starts its own wait
    /// coroutine.
    /// </summary>
    private void FingerGestures_OnPinchEnd(Vector2 fingerPos1, Vector2 fingerPos2)
    {
        if (State == CameraControllingState.AutoFocusPlusManualControlling && !IsBlockedByPopups)
        {
            gestureInProgress = false;
            StartCoroutine(WaitAndStartAutoFocusing(freezeTime));
        }
    }

    private void FingerGestures_OnDragEnd(Vector2 fingerPos)
    {
        if (State == CameraControllingState.AutoFocusPlusManualControlling && !IsBlockedByPopups)
        {
            gestureInProgress = false;
            StartCoroutine(WaitAndStartAutoFocusing(freezeTime));
        }
    }
}
