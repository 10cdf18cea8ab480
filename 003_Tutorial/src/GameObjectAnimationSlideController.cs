/*
 * A camera controller that moves an object by scrubbing a legacy Animation clip. The clip's speed
 * is held at zero and its normalizedTime is written directly. Horizontal finger drags shift a
 * target progress kept in 0..1, and each Update eases the current progress toward that target by
 * smoothnessFactor, which gives inertia. Setting IsEnabled to true plays the clip and jumps to the
 * initial or last saved progress; setting it to false stops the clip. A finger down freezes the
 * target at the current progress, so a tap halts any glide still in progress.
 */
using System;
using Dranera.Utils.Unity.Editor;
using UnityEngine;

public sealed class GameObjectAnimationSlideController : CameraController
{
    #region Constants
    /// <summary>
    /// This is the reference height for scaling drag deltas, so the same gesture moves the same
    /// fraction on any resolution, e.g. a 1536-pixel screen gives a factor of 0.5.
    /// </summary>
    private const float PATTERN_SCREEN_HEIGHT = 768f;
    /// <summary>
    /// Below this gap the current progress counts as reached, and Update stops writing it.
    /// </summary>
    private const float EPSILON = 0.000001f;
    private const float CAMERA_TRANSITION_TIME = 0.4f;
    private const string CAMERA_MOVE_TWEEN_NAME = "MoveCamera";
    private const string CAMERA_ROTATION_TWEEN_NAME = "RotateCamera";
    #endregion

    #region Serialize Fields
    [Tooltip("Animation which contains movement curve.")]
    [SerializeField]
    private Animation slideAnimation;

    /// <summary>
    /// This value is overwritten by initialProgressProvider, if one is assigned, each time the
    /// controller is activated.
    /// </summary>
    [Tooltip("Parameter defining initial camera normalized position.")]
    [Range(0f, 1f)]
    [SerializeField]
    private float initialAnimationProgress;

    [Tooltip("Value indicating whether the controller is currently active.")]
    [SerializeField]
    private bool isEnabled = true;

    /// <summary>
    /// When set, activation resumes at targetAnimationProgress instead of initialAnimationProgress.
    /// </summary>
    [Tooltip("Value indicating whether is need to save position after switching between controllers..")]
    [SerializeField]
    private bool saveLastProgress;

    [Tooltip("Parameter indicating whether the game object movement should be inverted with fingers' dragging.")]
    [SerializeField]
    private bool isInverted = true;

    [Tooltip("Parameter defining the dependence of the drag amount and movement speed.")]
    [SerializeField]
    private float movementFactor = 1f;

    /// <summary>
    /// This is the fraction of the remaining gap closed each frame, so the easing depends on frame
    /// rate, not on time.
    /// </summary>
    [Range(0.01f, 1f)]
    [SerializeField]
    [Tooltip("Parameter defining how smooth the movement inertia (acceleration/deceleration) is.")]
    private float smoothnessFactor = 0.06f;

    [Tooltip("Specific animation initial progress provider.")]
    [OptionalProperty]
    [SerializeField]
    private CameraControllerInitialProgressProvider initialProgressProvider;

    /// <summary>
    /// This is compared with the drag delta magnitude only when a move arrives while no drag is
    /// active.
    /// </summary>
    [Tooltip("Minimal drag delta to apply animation.")]
    [SerializeField]
    private float dragThreshold = 5f;
    #endregion

    #region Variables
    private float screenHeightFactor = 1f;
    private bool isDragging;
    /// <summary>
    /// SetTargetProgress keeps this clamped to 0..1, except in Reset, which writes 0 directly.
    /// </summary>
    private float targetAnimationProgress;
    /// <summary>
    /// Awake sets this from the clip, and SetTargetAnimation can later point it at another state.
    /// The speed and play state of that other state are only set on the next IsEnabled assignment.
    /// </summary>
    private string animationName;
    #endregion

    #region Properties
    public override bool IsEnabled
    {
        get
        {
            return isEnabled;
        }

        set
        {
            isEnabled = value;
            SetActiveAnimation(value);
        }
    }
    #endregion

    #region Unity messages
    private void Awake()
    {
        // Screen.height is read once, so a later resolution change keeps the old factor.
        screenHeightFactor = PATTERN_SCREEN_HEIGHT / Screen.height;

        animationName = slideAnimation.clip.name;
        // With speed zero the clip never advances by itself; progress changes only through
        // normalizedTime writes.
        slideAnimation[animationName].speed = 0f;

        SetTargetProgress(initialAnimationProgress);

        SetAnimationProgress(initialAnimationProgress);
    }

    private void Update()
    {
        if (!IsEnabled)
        {
            return;
        }

        // Update only eases toward the target; drag handlers change the target, never the current
        // progress.
        if (Mathf.Abs(GetCurrentAnimationProgress() - targetAnimationProgress) > EPSILON)
        {
            SlideTo(targetAnimationProgress);
        }
    }

    private void OnEnable()
    {
        // These subscriptions are paired with OnDisable, so the static gesture events do not keep
        // calling a disabled component.
        FingerGestures.OnDragBegin += FingerGestures_OnDragBegin;
        FingerGestures.OnDragMove += FingerGestures_OnDragMove;
        FingerGestures.OnDragEnd += FingerGestures_OnDragEnd;
        FingerGestures.OnFingerDown += FingerGestures_OnFingerDown;
    }

    private void OnDisable()
    {
        FingerGestures.OnDragBegin -= FingerGestures_OnDragBegin;
        FingerGestures.OnDragMove -= FingerGestures_OnDragMove;
        FingerGestures.OnDragEnd -= FingerGestures_OnDragEnd;
        FingerGestures.OnFingerDown -= FingerGestures_OnFingerDown;
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Reset jumps to the start with no easing: target and current progress both become 0, so
    /// Update has nothing left to do.
    /// </summary>
    public void Reset()
    {
        targetAnimationProgress = 0f;
        slideAnimation.Sample(animationName, 0f);
        SetAnimationProgress(targetAnimationProgress);
    }

    public void SetTargetAnimation(string animationName)
    {
        this.animationName = animationName;
    }
    #endregion

    #region Private methods
    private void SetActiveAnimation(bool isActive)
    {
        // Speed is forced to zero before playing, so playback cannot advance the state by itself,
        // including after SetTargetAnimation switched states.
        slideAnimation[animationName].speed = 0f;
        if (isActive)
        {
            slideAnimation.Play(animationName);
            ActivateController();
        }
        else
        {
            slideAnimation.Stop(animationName);
        }
    }

    private void ActivateController()
    {
        // The provider is queried first, so the freshly obtained initial progress is the one
        // applied below.
        SetupInitialProgress();
        slideAnimation.Play(animationName);
        // Target and current progress are set to the same value, so activation snaps into place
        // rather than easing.
        SetTargetProgress(saveLastProgress ? targetAnimationProgress : initialAnimationProgress);
        SetAnimationProgress(saveLastProgress ? targetAnimationProgress : initialAnimationProgress);
    }

    private float GetCurrentAnimationProgress()
    {
        return slideAnimation[animationName].normalizedTime;
    }

    private void SetTargetProgress(float progress)
    {
        targetAnimationProgress = Mathf.Clamp01(progress);
    }

    private void InitializeDragging()
    {
        isDragging = true;
        SetTargetProgress(GetCurrentAnimationProgress());
    }

    private void ResetDragging()
    {
        isDragging = false;
    }

    private void SlideTo(float to)
    {
        // Example: current 0.2, target 0.7 and factor 0.06 give 0.23 this frame.
        var animationProgress = Mathf.Lerp(GetCurrentAnimationProgress(), to, smoothnessFactor);
        SetAnimationProgress(animationProgress);
    }

    private void SetAnimationProgress(float progress)
    {
        slideAnimation[animationName].normalizedTime = progress;
    }

    private float GetTargetProgress(Vector2 dragDelta)
    {
        // The y component is negated as well but is not used in the result; only horizontal drag
        // changes progress.
        int direction = isInverted ? -1 : 1;
        var dragVector = new Vector3(direction * dragDelta.x, -direction * dragDelta.y);
        // Example: non-inverted, delta.x 20, factor 1, movementFactor 1 and deltaTime 0.02 add 0.4
        // to the target.
        var cameraMoveVector = dragVector * screenHeightFactor * movementFactor * Time.deltaTime;

        // The result may fall outside 0..1; the caller clamps it through SetTargetProgress.
        return targetAnimationProgress + cameraMoveVector.x;
    }

    private void SetupInitialProgress()
    {
        if (initialProgressProvider != null)
        {
            initialAnimationProgress = initialProgressProvider.GetInitialProgress();
        }
    }
    #endregion

    #region FingerGestures event handleers
    private void FingerGestures_OnDragBegin(Vector2 fingerPos, Vector2 startPos)
    {
        if (!isEnabled)
        {
            return;
        }

        InitializeDragging();
    }

    private void FingerGestures_OnDragMove(Vector2 fingerPos, Vector2 delta)
    {
        if (!isEnabled)
        {
            return;
        }

        // Without a preceding DragBegin, for example after a finger down ended the drag, a move
        // must exceed dragThreshold to restart dragging. The delta of that restarting move is not
        // applied.
        if (isDragging)
        {
            var dragAnimationProgress = GetTargetProgress(delta);
            SetTargetProgress(dragAnimationProgress);
        }
        else if (delta.magnitude > dragThreshold)
        {
            InitializeDragging();
        }
    }

    private void FingerGestures_OnDragEnd(Vector2 fingerPos)
    {
        if (!isEnabled)
        {
            return;
        }

        ResetDragging();
    }

    private void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        if (!isEnabled)
        {
            return;
        }

        // Setting the target to the current progress stops any easing still running.
        SetTargetProgress(GetCurrentAnimationProgress());
        ResetDragging();
    }
    #endregion
}
