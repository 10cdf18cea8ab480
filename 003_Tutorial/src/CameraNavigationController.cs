/*
 * Moves the camera rig between anchor pivots as a sequence. A fade-out effect comes first, then a
 * field-of-view tween plus a path move and either a rotation tween or a per-frame look-at focus,
 * then a fade-in. Each step starts on the previous step's completion: first the fade-out's
 * Finished event, then the move tween's oncomplete message, which arrives at OnTweenFinished.
 * currentAnchorChangeParams is shared by all steps and is cleared only when a look-at focus ends.
 * IsInTransition blocks new changes and drives the HUD's input state, while NavigationStarted and
 * NavigationFinished mark the start and end of each change.
 */
using System;
using System.Collections;
using UnityEngine;

public sealed class CameraNavigationController : MonoBehaviour
{
    private const string CAMERA_MOVE_TWEEN_NAME = "MoveCamera";
    private const string LOOK_TARGET_TWEEN_NAME = "LookTargetTween";
    private const string CAMERA_ROTATION_TWEEN_NAME = "RotateCamera";
    private const float CAMERA_ROTATION_FOCUS_NORMALIZED_DURATION = 1.2f; // normalized to camera transition time (camera rotation should be focused on target faster than the rest of the transition animation performs).
    private const float FIX_FINAL_ROTATION_DURATION = 0.5f; // after the CAMERA_ROTATION_FOCUS_NORMALIZED_DURATION period of lookAt tracking, smooth back rotation by curren pivot Y axis by this period.

    [SerializeField()]
    private Transform movingTransform;
    [SerializeField()]
    private Camera cam;
    [SerializeField]
    private float cameraTransitionTime = 0.5f;

    /// <summary>
    /// Backing field of IsInTransition; StartChangeAnchor writes it directly, bypassing the HUD
    /// input toggle.
    /// </summary>
    private bool isInTransition;
    private CameraAnchorChangeParams currentAnchorChangeParams;
    /// <summary>
    /// Set for each animated change that has a look target; while true, LateUpdate drives the
    /// camera rotation instead of a rotation tween.
    /// </summary>
    private bool isFocussingOnTarget;
    /// <summary>
    /// Seconds of look-at focus elapsed, summed from Time.deltaTime and reset to zero when a new
    /// rotation starts.
    /// </summary>
    private float focusDuration;
    private float focusOnTargetDamping;

    public event Action NavigationFinished;
    public event Action NavigationStarted;

    private ProgressHUD ProgressHUD
    {
        get { return PersistentGenericSingleton<ProgressHUD>.Instance; }
    }

    /// <summary>
    /// Setting true disables HUD input and setting false enables it, so a transition that goes
    /// through this setter must end by setting false.
    /// </summary>
    public bool IsInTransition
    {
        get { return isInTransition; }
        private set
        {
            isInTransition = value;
            if (isInTransition) {
                ProgressHUD.DisableInput();
            } else {
                ProgressHUD.EnableInput();
            }
        }
    }

    public Camera Camera
    {
        get { return cam; }
    }

    public PivotInfo CurrentPivot
    {
        get { return new PivotInfo(movingTransform, false); }
    }

    /// <summary>
    /// With the default transition time of 0.5 s this is 0.6 s, so the look-at phase outlasts the
    /// move tween.
    /// </summary>
    private float CameraRotationFocusDuration
    {
        get { return cameraTransitionTime * CAMERA_ROTATION_FOCUS_NORMALIZED_DURATION; }
    }

    /// <summary>
    /// Advances the look-at focus once per frame while it is active.
    /// </summary>
    private void LateUpdate()
    {
        if (isFocussingOnTarget) {
            FocusOnTarget();
        }
    }

    /// <summary>
    /// Only the transition flag guards this call. It is set here before the fade-out starts, so
    /// a second call made during the fade-out is dropped.
    /// </summary>
    public void StartChangeAnchor(CameraAnchorChangeParams anchorChangeParams)
    {
        // It also returns false while only the look-at focus runs on after a move. A new change
        // started then first ends that focus, which reads currentAnchorChangeParams every frame.
        if (!IsInTransition) {
            if (isFocussingOnTarget) {
                FinishCameraRotationFocus();
            }
            // Writes the field rather than the property, so HUD input stays enabled during the
            // fade-out; it is disabled only when ChangeAnchorAnimated sets the property.
            isInTransition = true;
            currentAnchorChangeParams = anchorChangeParams;
            OnNavigationStarted();
            FadeOut();
        }
    }

    private void ChangeAnchorAnimated()
    {
        TweenCameraFov(cameraTransitionTime);
        TweenTransform(currentAnchorChangeParams.TargetCameraPivot);

        // The flag is set again after the tweens start. It is cleared only in OnTweenFinished, through
        // the move tween's oncomplete.
        IsInTransition = true;
    }

    /// <summary>
    /// Applies field of view and pivot at once and finishes in the same call; this path plays no
    /// fade-in.
    /// </summary>
    private void ChangeAnchorInstantly()
    {
        // When the effect is a CameraAnchorChangeTweenFovEffect, a zero duration takes its instant
        // branch and raises Finished synchronously.
        TweenCameraFov(0f);
        SetTransform(currentAnchorChangeParams.TargetCameraPivot);

        FinishNavigation();
    }

    private void TweenCameraFov(float duration)
    {
        CameraAnchorChangeEffect effect = currentAnchorChangeParams.GetEffect(CameraAnchorChangeEffectType.TweenFov);
        effect.Play(duration);
    }

    private void StartTween()
    {
        if (currentAnchorChangeParams.IsAnimatedAnchorChange) {
            ChangeAnchorAnimated();
        } else {
            ChangeAnchorInstantly();
        }
    }

    private void FadeOut()
    {
        CameraAnchorChangeEffect effect = currentAnchorChangeParams.GetEffect(CameraAnchorChangeEffectType.FadeOut);
        // Subscribing before Play matters, since an effect may raise Finished inside Play.
        effect.Finished += FadeOut_Finished;
        effect.Play();
    }

    private void FadeIn()
    {
        CameraAnchorChangeEffect effect = currentAnchorChangeParams.GetEffect(CameraAnchorChangeEffectType.FadeIn);
        effect.Play();
    }

    private void TweenTransform(PivotInfo pivot)
    {
        TweenPosition(pivot.Position);
        TweenRotation(pivot.Rotation);
    }

    private void TweenPosition(Vector3 position)
    {
        var path = GetMovementPath(position);
        var hash = GetMoveHash(path);
        // Only the move tween carries oncomplete, so its end, not that of the rotation or the
        // field of view, marks the end of the animated change.
        iTween.MoveTo(movingTransform.gameObject, hash);
    }

    private void TweenRotation(Quaternion rotation)
    {
        // With a look target no rotation tween is started; FocusOnTarget drives the rotation from
        // LateUpdate, starting from zero elapsed time.
        isFocussingOnTarget = currentAnchorChangeParams.HasLookTarget;
        focusDuration = 0;
        focusOnTargetDamping = 0;

        if (!currentAnchorChangeParams.HasLookTarget) {
            var hash = GetRotateHash(rotation);
            iTween.RotateTo(movingTransform.gameObject, hash);
        }
    }

    /// <summary>
    /// A two-point path from the current position to the target, so the move is a straight line.
    /// </summary>
    private Vector3[] GetMovementPath(Vector3 targetPosition)
    {
        Vector3[] path = {
                            movingTransform.position,
                            targetPosition
                        };

        return path;
    }

    private Hashtable GetRotateHash(Quaternion targetRotation)
    {
        var hash = new Hashtable();
        hash.Add("name", CAMERA_ROTATION_TWEEN_NAME);
        hash.Add("rotation", targetRotation.eulerAngles);
        hash.Add("time", cameraTransitionTime);
        hash.Add("islocal", false);
        hash.Add("easetype", iTween.EaseType.easeInOutExpo);

        return hash;
    }

    private Hashtable GetMoveHash(Vector3[] path)
    {
        var hash = new Hashtable();
        hash.Add("name", CAMERA_MOVE_TWEEN_NAME);
        hash.Add("time", cameraTransitionTime);
        hash.Add("path", path);
        hash.Add("islocal", false);
        hash.Add("easetype", iTween.EaseType.easeInOutExpo);
        hash.Add("oncomplete", "OnTweenFinished");
        // iTween sends oncomplete to this component's GameObject, where the private
        // OnTweenFinished receives it.
        hash.Add("oncompletetarget", gameObject);

        return hash;
    }

    private void SetTransform(PivotInfo pivot)
    {
        movingTransform.position = pivot.Position;
        movingTransform.rotation = pivot.Rotation;
    }

    private void FocusOnTarget()
    {
        focusDuration += Time.deltaTime;
        // Example with cameraTransitionTime 0.5: for the first 0.6 s the camera turns toward the
        // look target. From 0.6 s to 1.1 s it blends back to the pivot rotation, and then the
        // focus is finished.
        if (focusDuration < CameraRotationFocusDuration) {
            TweenCameraRotation(focusDuration);
        } else {
            FixFinalCameraRotation(focusDuration);
        }
    }

    private void TweenCameraRotation(float focusDuration)
    {
        // compute rotation to target
        Vector3 vectorToTarget = currentAnchorChangeParams.GetLookTarget() - movingTransform.position;
        Quaternion rotationToTarget = Quaternion.LookRotation(vectorToTarget);

        // apply rotation (smooth Slerp)
        movingTransform.rotation = Quaternion.Slerp(movingTransform.rotation, rotationToTarget, focusDuration / cameraTransitionTime);
    }

    private void FixFinalCameraRotation(float focusDuration)
    {
        // after target achievment (end of CAMERA_ROTATION_FOCUS_NORMALIZED_DURATION period), smooth back rotation to not-focused state (rotate Y-axis to target pivot).
        if (focusDuration < FIX_FINAL_ROTATION_DURATION + CameraRotationFocusDuration) {
            // The weight falls linearly from 1 at the start of this phase to 0 at its end; with a
            // 0.5 s transition, at 0.85 s it is (0.5 + 0.6 − 0.85) / 0.5 = 0.5. Because the pivot
            // rotation is the first Slerp argument, weight 1 keeps the current rotation and 0
            // gives the pivot rotation.
            float weightToTargetPivot = (FIX_FINAL_ROTATION_DURATION + CameraRotationFocusDuration - focusDuration) / FIX_FINAL_ROTATION_DURATION;
            movingTransform.rotation = Quaternion
                .Slerp(
                    currentAnchorChangeParams.TargetCameraPivot.Rotation,
                    movingTransform.rotation,
                    EasingUtils.Evaluate(Easing.Linear, weightToTargetPivot));
        } else {
            FinishCameraRotationFocus();
        }
    }

    /// <summary>
    /// Snaps to the exact pivot rotation and ends the focus; runs when the blend phase ends or when
    /// StartChangeAnchor cuts a running focus short.
    /// </summary>
    private void FinishCameraRotationFocus()
    {
        movingTransform.rotation = currentAnchorChangeParams.TargetCameraPivot.Rotation;
        currentAnchorChangeParams = null;
        isFocussingOnTarget = false;
    }

    #region Callback methods.
    private void OnTweenFinished()
    {
        // Sets the exact pivot position at the end of the move before the fade-in starts.
        movingTransform.position = currentAnchorChangeParams.TargetCameraPivot.Position;

        FadeIn();
        FinishNavigation();
    }

    private void FinishNavigation()
    {
        // Goes through the property, so HUD input is enabled again.
        IsInTransition = false;
        OnNavigationFinished();
    }

    private void FadeOut_Finished()
    {
        StartTween();
    }
    #endregion

    #region Events invocation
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
}
