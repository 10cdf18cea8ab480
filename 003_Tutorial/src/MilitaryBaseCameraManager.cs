/*
 * Coordinates camera navigation between a fixed set of anchors. It turns a target anchor and
 * options into change parameters and hands them to the navigation controller. When the controller
 * reports the end, it updates the history, gives the camera to the new anchor and raises its own
 * events. Between start and finish, lastAnchorChangeSummaryInfo carries the target, direction and
 * default-screen flag, and no anchor holds the camera. History exists only after the first
 * finished navigation, so members that read it need at least one completed change.
 */
using System;
using UnityEngine;

public sealed class MilitaryBaseCameraManager : Singleton<MilitaryBaseCameraManager>, IMilitaryBaseCameraNavigation
{
    [Tooltip(
        "Object responsible for transition of the camera between anchor positions.")]
    [SerializeField]
    private CameraNavigationController cameraNavigation;
    [Tooltip(
        "Object responsible camera shaking.")]
    [SerializeField]
    private DynamicPositionShaker shaker;
    [Tooltip("Array of all anchors, where camera can be anchored")]
    [SerializeField]
    private CameraAnchor[] anchors;
    [Tooltip(
        "Object, validating UI-dependent camera controlling availability.")]
    [SerializeField]
    private CameraControllingUIDependentValidation cameraControllingValidation;

    /// <summary>
    /// Set when a change starts and cleared when it finishes; only one change runs at a time
    /// because starts are refused while the controller is in transition.
    /// </summary>
    private CameraAnchorChangeSummaryInfo lastAnchorChangeSummaryInfo;
    /// <summary>
    /// Its last entry is the current anchor; null until the first navigation finishes.
    /// </summary>
    private NavigationHistory history;

    public event Action NavigationStarted;
    public event Action NavigationFinished;

    public bool CanNavigate
    {
        get { return !IsCameraInTransition; }
    }

    public bool IsCameraControllerEnabled
    {
        get
        {
            CameraAnchor currentAnchor = GetAnchor(history.CurrentAnchor);
            return currentAnchor.IsCameraControllerEnabled;
        }
        set
        {
            CameraAnchor currentAnchor = GetAnchor(history.CurrentAnchor);
            currentAnchor.IsCameraControllerEnabled = value;
        }
    }

    public bool IsGestureNavigationEnabled { get; set; }

    public bool IsCameraInTransition
    {
        get { return cameraNavigation.IsInTransition; }
    }

    public Camera Camera
    {
        get { return cameraNavigation.Camera; }
    }

    /// <summary>
    /// Subscribes to the controller and releases the camera from every anchor, so no anchor holds
    /// it until the first navigation attaches it.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        cameraNavigation.NavigationFinished += CameraNavigation_NavigationFinished;
        cameraNavigation.NavigationStarted += CameraNavigation_NavigationStarted;

        foreach (var anchor in anchors) {
            anchor.ReleaseCamera();
        }
    }

    private void Update()
    {
        UpdateShaking();
    }

    /// <summary>
    /// The given pivot goes to the anchor's GetCurrentPivot. Null options become an empty set,
    /// which means an animated change with no fade, no look target and no default screen.
    /// </summary>
    public void Forward(MilitaryBaseCameraAnchorId anchorId, PivotInfo pivot, CameraNavigationOptionsSet options = null)
    {
        var anchor = GetAnchor(anchorId);
        StartCameraAnchorChange(anchorId, anchor.GetCurrentPivot(pivot), NavigationDirection.Forward, options ?? CameraNavigationOptionsSet.Empty);
    }

    public void Forward(MilitaryBaseCameraAnchorId anchorId, CameraNavigationOptionsSet options = null)
    {
        var anchor = GetAnchor(anchorId);
        StartCameraAnchorChange(anchorId, anchor.GetCurrentPivot(), NavigationDirection.Forward, options ?? CameraNavigationOptionsSet.Empty);
    }

    /// <summary>
    /// With a single history entry PreviousAnchor is the current anchor, so this moves back to
    /// where the camera already is.
    /// </summary>
    public void Back(CameraNavigationOptionsSet options = null)
    {
        var previousAnchor = GetAnchor(history.PreviousAnchor);
        StartCameraAnchorChange(history.PreviousAnchor, previousAnchor.GetCurrentPivot(), NavigationDirection.Backward, options ?? CameraNavigationOptionsSet.Empty);
    }

    public void Back(PivotInfo pivot, CameraNavigationOptionsSet options = null)
    {
        var previousAnchor = GetAnchor(history.PreviousAnchor);
        StartCameraAnchorChange(history.PreviousAnchor, previousAnchor.GetCurrentPivot(pivot), NavigationDirection.Backward, options ?? CameraNavigationOptionsSet.Empty);
    }

    public void ShakeCamera(float duration, float strength = 1f)
    {
        shaker.StartShake(strength, duration);
    }

    public void SetEnabledAutomaticControllerValidation(bool isEnabled)
    {
        cameraControllingValidation.enabled = isEnabled;
    }

    public bool IsCameraAnchoredTo(MilitaryBaseCameraAnchorId anchorId)
    {
        return history.CurrentAnchor == anchorId;
    }

    private void StartCameraAnchorChange(MilitaryBaseCameraAnchorId anchorId, PivotInfo pivot, NavigationDirection direction, CameraNavigationOptionsSet navigationOptions)
    {
        // Requests made while the camera is in transition, including during its fade-out, are
        // dropped without notice.
        if (CanNavigate) {
            var anchor = GetAnchor(anchorId);
            var anchorChangeParams = GetAnchorChangeParams(pivot, anchor.CameraFov, navigationOptions);
            var anchorChangeSummaryInfo = new CameraAnchorChangeSummaryInfo(anchorId, navigationOptions.ShowDefaultScreenAfterNavigation, direction);
            StartCameraAnchorChange(anchorChangeSummaryInfo, anchorChangeParams);
        }
    }

    private void SetAnchorFog(MilitaryBaseCameraAnchorId anchorId, bool isAnimated)
    {
        CameraAnchor anchor = GetAnchor(anchorId);
        anchor.ApplyFogSettings(isAnimated);
    }

    private CameraAnchorChangeParams GetAnchorChangeParams(PivotInfo targetPivot, float targetFov, CameraNavigationOptionsSet navigationOptions)
    {
        // The change is animated unless the options ask for instant navigation; the look-at
        // overload is used only when a look target was given.
        CameraAnchorChangeMutableParams anchorChangeParams = navigationOptions.LookAtTargetOption == null
            ? new CameraAnchorChangeMutableParams(targetPivot, !navigationOptions.IsInstantNavigation)
            : new CameraAnchorChangeMutableParams(targetPivot, navigationOptions.LookAtTargetOption.TargetGlobalPosition, !navigationOptions.IsInstantNavigation);
        // A field-of-view effect is always added, toward the anchor's configured field of view.
        anchorChangeParams.AddFovChangeEffect(Camera, targetFov);
        if (navigationOptions.ApplyFadeEffect) {
            anchorChangeParams.AddFadeEffect(Camera);
        }

        return anchorChangeParams;
    }

    private void StartCameraAnchorChange(CameraAnchorChangeSummaryInfo anchorChangeSummaryInfo, CameraAnchorChangeParams anchorChangeParams)
    {
        lastAnchorChangeSummaryInfo = anchorChangeSummaryInfo;
        // Fog is applied before the move starts and is animated only for animated changes, so it
        // changes alongside the camera.
        SetAnchorFog(anchorChangeSummaryInfo.TargetAnchor, anchorChangeParams.IsAnimatedAnchorChange);
        // Detaching comes before the controller starts moving the camera; on the first navigation
        // there is no history and no anchor to release.
        DetachCamera();
        cameraNavigation.StartChangeAnchor(anchorChangeParams);
    }

    private void FinishNavigation()
    {
        // History is updated before the camera is attached, so the new anchor is current when
        // NavigationFinished is raised.
        RememberNavigationTransition(lastAnchorChangeSummaryInfo);
        AttachCameraTo(lastAnchorChangeSummaryInfo.TargetAnchor);
        if (lastAnchorChangeSummaryInfo.TryShowDefaultScreen) {
            TryShowDefaultAnchorScreen(lastAnchorChangeSummaryInfo.TargetAnchor);
        }
        lastAnchorChangeSummaryInfo = null;
        OnNavigationFinished();
    }

    private void TryShowDefaultAnchorScreen(MilitaryBaseCameraAnchorId anchorId)
    {
        var anchor = GetAnchor(anchorId);
        anchor.ShowDefaultScreen();
    }

    private void DetachCamera()
    {
        if (history != null) {
            var currentAnchor = GetAnchor(history.CurrentAnchor);
            currentAnchor.ReleaseCamera();
        }
    }

    private void AttachCameraTo(MilitaryBaseCameraAnchorId anchorId)
    {
        var anchor = GetAnchor(anchorId);
        anchor.AcquireCamera();
    }

    /// <summary>
    /// Linear search in array order; the first anchor with the id wins, and an unknown id throws
    /// ArgumentException.
    /// </summary>
    private CameraAnchor GetAnchor(MilitaryBaseCameraAnchorId anchorId)
    {
        foreach (var anchor in anchors) {
            if (anchor.Id == anchorId) {
                return anchor;
            }
        }
        throw new ArgumentException(string.Format("There is no anchor with ID {0}.", anchorId));
    }

    private void RememberNavigationTransition(CameraAnchorChangeSummaryInfo navigationParams)
    {
        // The first change only creates the history with its target. Example: with history A, B, a
        // forward change to C gives A, B, C, while a back change to A erases B and leaves A.
        if (history == null) {
            history = new NavigationHistory(navigationParams.TargetAnchor);
        } else if (navigationParams.Direction == NavigationDirection.Forward) {
            history.RecordLast(navigationParams.TargetAnchor);
        } else {
            history.EraseLast();
        }
    }

    private void UpdateShaking()
    {
        // Each frame while shaking, the shake is recentred on the rig's current position so it
        // follows camera moves.
        if (shaker.IsShaking) {
            Vector3 referencePoint = GetShakeReferencePoint();
            shaker.SetShakeReferencePoint(referencePoint);
        }
    }

    private Vector3 GetShakeReferencePoint()
    {
        return cameraNavigation.CurrentPivot.Position;
    }

    #region Callback methods.
    private void CameraNavigation_NavigationStarted()
    {
        OnNavigationStarted();
    }

    private void CameraNavigation_NavigationFinished()
    {
        FinishNavigation();
    }
    #endregion

    #region Events invocation.
    private void OnNavigationStarted()
    {
        var e = NavigationStarted;
        if (e != null) {
            e();
        }
    }

    private void OnNavigationFinished()
    {
        var e = NavigationFinished;
        if (e != null) {
            e();
        }
    }
    #endregion

    private sealed class CameraAnchorChangeSummaryInfo
    {
        public MilitaryBaseCameraAnchorId TargetAnchor { get; private set; }
        public bool TryShowDefaultScreen { get; private set; }
        public NavigationDirection Direction { get; private set; }

        public CameraAnchorChangeSummaryInfo(MilitaryBaseCameraAnchorId targetAnchor, bool tryShowDefaultScreen, NavigationDirection direction)
        {
            TargetAnchor = targetAnchor;
            TryShowDefaultScreen = tryShowDefaultScreen;
            Direction = direction;
        }
    }

    private enum NavigationDirection
    {
        Forward,
        Backward
    }
}
