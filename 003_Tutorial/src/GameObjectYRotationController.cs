/*
 * A camera controller that yaws target from horizontal finger drags. Drags accumulate into a
 * target angle that is clamped on read by rotationBlocker's limits. Each LateUpdate the applied
 * angle is eased toward that target by smoothness, and the Z tilt is eased toward
 * constantZGlobalRotation. The target angle is resynced from the transform's current yaw on
 * enable, at drag begin, whenever IsEnabled is assigned, and on the first move after a drag end.
 * This keeps a rotation applied elsewhere from being undone.
 */
using UnityEngine;

public sealed class GameObjectYRotationController : CameraController
{
    private const float SPEED_FACTOR = 0.1f;

    [Tooltip("Target game object to control.")]
    [SerializeField]
    private Transform target;

    [Tooltip("Object which restricts rotation of the camera.")]
    [SerializeField]
    private CameraYRotationBounds rotationBlocker;

    [Tooltip("Value indicating whether game object rotation should be inverted.")]
    [SerializeField]
    private bool invertControls = true;

    [Tooltip("Value indicating whether the game object controller is currently active.")]
    [SerializeField]
    private bool isEnabled = true;

    [Tooltip("Parameter defining smoothness of the game object rotation.")]
    [Range(0f, 1f)]
    [SerializeField]
    private float smoothness = 0.66f;

    [Tooltip("Speed of the rotation.")]
    [SerializeField]
    private float speed = 6f;

    [Tooltip("Constant rotation along Z-axis.")]
    [SerializeField]
    private float constantZGlobalRotation;

    /// <summary>
    /// This flag is cleared at drag end, so a move arriving without a new DragBegin resyncs first
    /// and drops its own delta.
    /// </summary>
    private bool isTargetHorizontalAngleInitialized;
    private float targetHorizontalAngle;

    public override bool IsEnabled
    {
        get
        {
            return isEnabled;
        }

        set
        {
            // The resync runs before the flag changes, even when disabling.
            InitializeTargetHorizontalAngle();
            isEnabled = value;
        }
    }

    private float HorizontalAngleDegrees { get; set; }

    private float TargetHorizontalAngleDegrees
    {
        // The clamp happens on read, so compound updates start from the clamped value; the stored
        // angle never drifts more than one drag step past a limit.
        get
        {
            return ClampAngle(targetHorizontalAngle, rotationBlocker.MinHorizontalAngle, rotationBlocker.MaxHorizontalAngle);
        }

        set
        {
            targetHorizontalAngle = value;
        }
    }

    #region Unity messages
    private void OnEnable()
    {
        FingerGestures.OnDragBegin += FingerGestures_OnDragBegin;
        FingerGestures.OnDragMove += FingerGestures_OnDragMove;
        FingerGestures.OnDragEnd += FingerGestures_OnDragEnd;
        CheckRotation();
    }

    private void OnDisable()
    {
        FingerGestures.OnDragBegin -= FingerGestures_OnDragBegin;
        FingerGestures.OnDragMove -= FingerGestures_OnDragMove;
        FingerGestures.OnDragEnd -= FingerGestures_OnDragEnd;
    }

    private void LateUpdate()
    {
        if (isEnabled)
        {
            ApplyRotate();
        }
    }
    #endregion

    #region Private methods
    private void ApplyRotate()
    {
        // Example: with smoothness 0.66, moving from 0 toward 30 gives 19.8 this frame.
        HorizontalAngleDegrees = Mathf.Lerp(HorizontalAngleDegrees, TargetHorizontalAngleDegrees, smoothness);

        var zAxisCalibrationQuaternion = GetZCalibrationRotation();
        // The X angle is kept from the current rotation; only Y is replaced.
        var euler = target.rotation.eulerAngles;
        euler.y = HorizontalAngleDegrees;
        target.rotation = Quaternion.Euler(euler) * zAxisCalibrationQuaternion;
    }

    private Quaternion GetZCalibrationRotation()
    {
        var zRotation = target.eulerAngles.z;
        // This rotation would bring Z to the constant, but only the smoothness fraction of it is
        // applied per frame, e.g. Z 10 toward 0 corrects by about 6.6 degrees.
        var zAxisCalibrationQuaternion = Quaternion.Euler(0f, 0f, -zRotation + constantZGlobalRotation);
        return Quaternion.Lerp(Quaternion.identity, zAxisCalibrationQuaternion, smoothness);
    }

    private void CheckRotation()
    {
        var globalEuler = target.rotation.eulerAngles;
        // Euler Y in 0..360 is mapped to -180..180, e.g. 270 becomes -90, to match the blocker
        // limits.
        var angle = globalEuler.y > 180f ? -(360f - globalEuler.y) : globalEuler.y;
        TargetHorizontalAngleDegrees = angle;
        HorizontalAngleDegrees = angle;
    }

    private void InitializeTargetHorizontalAngle()
    {
        var globalEuler = target.rotation.eulerAngles;
        var angle = globalEuler.y > 180f ? -(360f - globalEuler.y) : globalEuler.y;
        TargetHorizontalAngleDegrees = angle;
        HorizontalAngleDegrees = angle;
        isTargetHorizontalAngleInitialized = true;
    }

    private float ClampAngle(float angle, float min, float max)
    {
        // The angle is wrapped by at most one turn. If the limits cross, min wins.
        if (angle < -360)
        {
            angle += 360;
        }

        if (angle > 360)
        {
            angle -= 360;
        }

        if (min > max)
        {
            return min;
        }

        return Mathf.Clamp(angle, min, max);
    }
    #endregion

    #region Finger gestures event handlers
    private void FingerGestures_OnDragBegin(Vector2 fingerPos, Vector2 startPos)
    {
        if (!isEnabled)
        {
            return;
        }

        InitializeTargetHorizontalAngle();
    }

    private void FingerGestures_OnDragEnd(Vector2 fingerPos)
    {
        if (!isEnabled)
        {
            return;
        }

        isTargetHorizontalAngleInitialized = false;
    }

    private void FingerGestures_OnDragMove(Vector2 fingerPos, Vector2 delta)
    {
        if (!isTargetHorizontalAngleInitialized)
        {
            InitializeTargetHorizontalAngle();
            return;
        }

        if (invertControls)
        {
            // Example: delta.x 10 with speed 6 changes the target by 10 * 6 * 0.1 = 6 degrees.
            TargetHorizontalAngleDegrees -= delta.x * speed * SPEED_FACTOR;
        }
        else
        {
            TargetHorizontalAngleDegrees += delta.x * speed * SPEED_FACTOR;
        }
    }
    #endregion
}
