/*
 * Moves a target transform in its plane from finger drags, with inertia and a spring back into
 * bounds. Drag events update a clamped target position; each Update, while calculation is enabled,
 * the transform moves a fraction of the way toward that target and optionally turns to face a
 * look-at point. The bounds object decides whether positions are local or world space, and every
 * read and write of the transform follows that choice. The dragging flag is passed to each bounds
 * clamp, so clamping can differ while a finger drags.
 */
using Dranera.Utils.Unity.Editor;
using UnityEngine;

public sealed class GameObjectXYSlideController : CameraController
{
    /// <summary>
    /// Reference width used to scale drag movement by the actual screen width.
    /// </summary>
    private const float PATTERN_SCREEN_WIDTH = 1334f;

    [Tooltip("Target object to apply movement to.")]
    [SerializeField]
    private Transform target;

    [Tooltip("Object encapsulating bounds of the target game object movement.")]
    [SerializeField]
    private GameObjectXYSlideBounds slideBounds;

    [Tooltip("Value indicating whether the value change calculation is currently enabled.")]
    [SerializeField]
    private bool isEnabledCalculation;

    #region Effects

    [Tooltip("Position in space, where the camera should look at.")]
    [OptionalProperty]
    [SerializeField]
    private Transform lookAtPoint;

    #endregion

    /// <summary>
    /// True between a drag start and its end or a new finger down; selects full-rate interpolation
    /// and is passed to every clamp.
    /// </summary>
    private bool isDragging = false;
    /// <summary>
    /// Clamped position the target slides toward, in the same space as the target's position.
    /// </summary>
    private Vector3 targetPosition;
    private float screenHeightFactor = 1f;

    [Tooltip("Value indicating whether the input influences the value change.")]
    [SerializeField]
    private bool isTrackingInput = true;

    [Tooltip("Parameter indicating whether the camera movement should be inverted with fingers' dragging.")]
    [SerializeField]
    private bool isInverted = true;

    [Tooltip("Parameter defining how smooth the movement inertia (acceleration/deceleration) is.")]
    [Range(0.01f, 1f)]
    [SerializeField]
    private float smoothness = 0.06f;

    [Tooltip("Parameter defining the dependence of the drag amount and movement speed.")]
    [SerializeField]
    private float speed = 25f;

    [Tooltip("Minimal speed of a slide gesture to start controlling.")]
    [SerializeField]
    private float minSlideSpeed = 5f;

    [Tooltip("Value defining how fast the position will return to fit the bounds if extended beyond.")]
    [SerializeField]
    private float springStrength = 0.2f;

    /// <summary>
    /// Reads true only when both calculation and input tracking are on; assigning sets both flags
    /// to the same value.
    /// </summary>
    public override bool IsEnabled
    {
        get
        {
            return isEnabledCalculation && isTrackingInput;
        }
        set
        {
            IsEnabledCalculation = IsTrackingInput = value;
        }
    }

    public bool IsEnabledCalculation
    {
        get
        {
            return isEnabledCalculation;
        }
        set
        {
            isEnabledCalculation = value;
        }
    }

    public bool IsTrackingInput
    {
        get
        {
            return isTrackingInput;
        }
        set
        {
            isTrackingInput = value;
        }
    }

    public PivotInfo Pivot
    {
        get
        {
            return new PivotInfo(target, IsLocal);
        }
    }

    public bool IsLocal
    {
        get
        {
            return slideBounds.IsLocal;
        }
    }

    /// <summary>
    /// Per-frame scale from drag delta to movement: with width 1334 over a 667-pixel screen the
    /// factor is 2, so speed 25 at a 0.016 s frame gives 2 × 25 × 0.016 = 0.8.
    /// </summary>
    private float Speed
    {
        get
        {
            float screenFactor = screenHeightFactor * (speed * Time.deltaTime);
            return screenFactor;
        }
    }

    private void Awake()
    {
        // Computed once, so a later change of screen width is not picked up.
        screenHeightFactor = PATTERN_SCREEN_WIDTH / Screen.width;
    }

    private void Update()
    {
        if (isEnabledCalculation)
        {
            SlideTo(targetPosition);
            UpdateRotation();
        }
    }

    /// <summary>
    /// Static gesture events are subscribed only while enabled, so a disabled or destroyed
    /// component receives no callbacks.
    /// </summary>
    private void OnEnable()
    {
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

    /// <summary>
    /// Re-clamps the current target so it fits the new bounds; the transform then slides there on
    /// later updates.
    /// </summary>
    public void SetBounds(Transform vertex1, Transform vertex2)
    {
        slideBounds.SetBounds(vertex1.position, vertex2.position);
        SetTargetPosition(targetPosition);
    }

    public void SetBounds(Vector3 pivot, float width, float height)
    {
        slideBounds.SetBounds(pivot, width, height);
        SetTargetPosition(targetPosition);
    }

    /// <summary>
    /// The position is clamped before use; when not instant the move happens gradually in Update,
    /// which only runs while calculation is enabled.
    /// </summary>
    public void SetPositionFromControllerReferenceSpace(Vector3 position, bool isInstant)
    {
        SetTargetPosition(position);

        if (isInstant)
        {
            SetPosition(targetPosition);
            UpdateRotation();
        }
    }

    public void SetPositionFromGlobal(Vector3 globalPosition, bool isInstant)
    {
        Vector3 position = GetControllerReferenceSpacePosition(globalPosition);
        SetPositionFromControllerReferenceSpace(position, isInstant);
    }

    /// <summary>
    /// Computes what would be reachable without changing state: the clamped position and, with a
    /// look-at point, the rotation facing it from there; otherwise the desired rotation is kept.
    /// </summary>
    public PivotInfo GetClosestAvailablePivot(PivotInfo desiredPivot)
    {
        Vector3 availablePosition = slideBounds.ClampPosition(desiredPivot.Position, isDragging);
        Quaternion availableRotation = lookAtPoint ? Quaternion.LookRotation(lookAtPoint.position - availablePosition, Vector3.up) : desiredPivot.Rotation;

        return new PivotInfo(availablePosition, availableRotation);
    }

    /// <summary>
    /// In local mode the world point is converted into the parent's space; a target with no parent
    /// treats world and local as the same.
    /// </summary>
    private Vector3 GetControllerReferenceSpacePosition(Vector3 globalPosition)
    {
        if (IsLocal)
        {
            if (target.parent == null)
            {
                return globalPosition;
            }

            return target.parent.InverseTransformPoint(globalPosition);
        }
        else
        {
            return globalPosition;
        }
    }

    private void SetTargetPosition(Vector3 position)
    {
        targetPosition = slideBounds.ClampPosition(position, isDragging);
    }

    private void SetPosition(Vector3 position)
    {
        if (IsLocal)
        {
            target.localPosition = position;
        }
        else
        {
            target.position = position;
        }
    }

    private void UpdateRotation()
    {
        if (lookAtPoint)
        {
            target.LookAt(lookAtPoint);
        }
    }

    #region Dragging

    private void StartDragging()
    {
        isDragging = true;
        SetTargetPosition(IsLocal ? target.localPosition : target.position);
    }

    private void StopDragging()
    {
        isDragging = false;
    }

    /// <summary>
    /// Moves a fraction of the remaining distance each frame: with smoothness 0.06 the fraction is
    /// 0.06 while dragging and 0.06 × 0.2 = 0.012 otherwise, so a released target eases back more
    /// slowly.
    /// </summary>
    private void SlideTo(Vector3 to)
    {
        Vector3 from = IsLocal ? target.localPosition : target.position;
        Vector3 choosedTarget = slideBounds.ClampPosition(to, isDragging);

        const float UNSMOOTH_VALUE = 1f;
        float springMultiplier = isDragging ? UNSMOOTH_VALUE : springStrength;

        SetPosition(Vector3.Lerp(from, choosedTarget, smoothness * springMultiplier));
    }

    private Vector3 GetTargetPosition(Vector2 dragDelta)
    {
        // With no drag under way this starts one and returns the freshly reset target, applying no
        // delta.
        if (!isDragging)
        {
            StartDragging();
            return targetPosition;
        }

        const float INVERTED_VALUE = -1f;
        float invertedFactor = isInverted ? INVERTED_VALUE : 1f;
        // When inverted, x is negated and y kept; otherwise x is kept and y negated: inverted, a
        // delta of (10, 4) gives (-10, 4) before scaling by Speed. z carries the target's current
        // z and is scaled too.
        Vector3 direction = new Vector3(invertedFactor * dragDelta.x, -invertedFactor * dragDelta.y, IsLocal ? target.localPosition.z : target.position.z);
        Vector3 deltaPosition = direction * Speed;

        return targetPosition + deltaPosition;
    }

    #endregion

    #region Called events

    private void FingerGestures_OnDragBegin(Vector2 fingerPos, Vector2 startPos)
    {
        if (isTrackingInput)
        {
            StartDragging();
        }
    }

    private void FingerGestures_OnDragMove(Vector2 fingerPos, Vector2 delta)
    {
        if (isTrackingInput)
        {
            if (isDragging)
            {
                Vector3 updatedTargetPosition = GetTargetPosition(delta);
                SetTargetPosition(updatedTargetPosition);
            }
            else if (delta.magnitude > minSlideSpeed)
            {
                // A move without a prior drag start only begins dragging once the delta exceeds
                // minSlideSpeed; that move itself does not shift the target.
                isDragging = true;
            }
        }
    }

    private void FingerGestures_OnDragEnd(Vector2 fingerPos)
    {
        if (isTrackingInput)
        {
            // Clearing the flag first makes the re-clamp use the non-dragging rule.
            StopDragging();
            SetTargetPosition(targetPosition);
        }
    }

    private void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        if (isTrackingInput)
        {
            // Setting the target to the current position halts any remaining glide when a finger
            // touches down.
            SetTargetPosition(IsLocal ? target.localPosition : target.position);
            StopDragging();
        }
    }

    #endregion
}
