using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Visibly represents location of the player.
/// </summary>
public sealed class MissionMapChip : MonoBehaviour
{
    private const string FIRST_STEP_ANIMATION_TRIGGER_NAME = "firstStep";
    private const string SECOND_STEP_ANIMATION_TRIGGER_NAME = "secondStep";
    private const string MOVE_TWEEN_NAME = "PlayerChipMovement";
    private const string ROTATE_TWEEN_NAME = "PlayerChipRotation";

    /// <summary>
    /// Checkpoint reach tolerance is 5 local units.
    /// </summary>
    private const float EPSILON = 5f;
    private const float CHECKPOINT_EXPLORE_DURATION = 0.15f;

    /// <summary>
    /// Object to move.
    /// </summary>
    [SerializeField, Tooltip("Object to move.")]
    private Transform target;
    /// <summary>
    /// Reference to helicopter rotation anchor.
    /// </summary>
    [SerializeField, Tooltip("Reference to helicopter rotation anchor.")]
    private Transform rotationTarget;
    /// <summary>
    /// Reference to mecanim queue of states controller.
    /// </summary>
    [SerializeField, Tooltip("Reference to mecanim queue of states controller.")]
    private MecanimStatesQueueController movingTriggersQueue;
    /// <summary>
    /// Object managing SFXs of map chip..
    /// </summary>
    [SerializeField, Tooltip("Object managing SFXs of map chip..")]
    private MissionMapChipSoundTrigger sfxController;
    /// <summary>
    /// Indicates whether player chip movement is paused.
    /// </summary>
    private bool isMovementPaused;
    /// <summary>
    /// Indicates whether player is moving.
    /// </summary>
    private bool isMoving;
    /// <summary>
    /// Path of the movement.
    /// </summary>
    private Vector3[] movementPath;
    /// <summary>
    /// Index of the checkpoint which should be reached next.
    /// </summary>
    private int nextCheckpointIndex;
    /// <summary>
    /// Reference to explorable map component.
    /// </summary>
    private IExplorableMap explorableMap;

    /// <summary>
    /// Eulers of the helicopter rotation.
    /// </summary>
    private readonly Vector3 ForwardDirectionEuler = new Vector3(0f, 0f, 0f);
    /// <summary>
    /// Right and left map to +90 and -90 degrees about Y.
    /// </summary>
    private readonly Vector3 BackwardDirectionEuler = new Vector3(0f, 180f, 0f);
    private readonly Vector3 RigthDirectionEuler = new Vector3(0f, 90f, 0f);
    private readonly Vector3 LeftDirectionEuler = new Vector3(0f, -90f, 0f);
    /// <summary>
    /// Animation triggers hashes.
    /// </summary>
    private readonly int firstAnimationTrigger = Animator.StringToHash(FIRST_STEP_ANIMATION_TRIGGER_NAME);
    private readonly int secondAnimationTrigger = Animator.StringToHash(SECOND_STEP_ANIMATION_TRIGGER_NAME);

    /// <summary>
    /// Triggers when chip reaches a checkpoint.
    /// </summary>
    public event Action CheckpointReached;

    private void Update()
    {
        if (isMoving && !isMovementPaused)
        {
            TrackMovementRoute();
        }
    }

    /// <summary>
    /// Initializes instance with instance of explorable map.
    /// </summary>
    /// <param name="explorableMap">The instance of the explorable map.</param>
    public void Initialize(IExplorableMap explorableMap)
    {
        this.explorableMap = explorableMap;
        Queue<int> stepAnimationTriggersQueue = new Queue<int>();
        stepAnimationTriggersQueue.Enqueue(firstAnimationTrigger);
        stepAnimationTriggersQueue.Enqueue(secondAnimationTrigger);
        movingTriggersQueue.InitilizeQueue(stepAnimationTriggersQueue);
    }

    /// <summary>
    /// Shows the chip.
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
        sfxController.PlayIdleSfx();
    }

    /// <summary>
    /// Hides the chip.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
        sfxController.StopIdleSfx();
    }

    /// <summary>
    /// Sets the position of the chip.
    /// </summary>
    /// <param name="localPosition">Chip's local position.</param>
    public void SetPosition(Vector3 localPosition)
    {
        // Any running move is stopped first so the tween cannot drag the chip away from the new
        // position.
        Stop();
        target.localPosition = localPosition;
    }

    /// <summary>
    /// Moves the chip.
    /// </summary>
    /// <param name="path">Movement path.</param>
    public void Move(Vector3[] path)
    {
        isMoving = true;
        isMovementPaused = false;
        StartMove(path);
        // The direction runs from the end to the start, not start to end; GetRotationByDirection's
        // quadrants assume this.
        Vector3 direction = path[0] - path[path.Length - 1];
        Vector3 newRotation = GetRotationByDirection(direction);

        // This compares world euler angles, unlike LookAtPath and InitiateMoving, which use local
        // angles.
        if (IsRotateNeeded(rotationTarget.eulerAngles, newRotation))
        {
            // A two-point path rotates over 0.3 s, the same duration as the move.
            float movementTime = path.Length * CHECKPOINT_EXPLORE_DURATION;
            StartRotate(newRotation, movementTime);
        }

        // Each move alternates between the two step triggers.
        movingTriggersQueue.PlayNextAnimation();
    }

    /// <summary>
    /// Stops movement of the chip.
    /// </summary>
    public void Stop()
    {
        if (isMoving)
        {
            isMoving = false;
            isMovementPaused = false;
            movementPath = null;
            iTween.StopByName(target.gameObject, MOVE_TWEEN_NAME);
        }
    }

    /// <summary>
    /// Initiates moving of the chip.
    /// </summary>
    public void InitiateMoving(Vector3[] initialPath)
    {
        // This check decides only which move sound plays; no rotation starts here.
        Vector3 direction = initialPath[0] - initialPath[initialPath.Length - 1];
        Vector3 newRotation = GetRotationByDirection(direction);
        var isRotateNeeded = IsRotateNeeded(rotationTarget.localEulerAngles, newRotation);

        sfxController.PlayMoveSfx(isRotateNeeded);
    }

    /// <summary>
    /// Stops/Finalizes moving of the chip.
    /// </summary>
    public void FinalizeMoving()
    {
        sfxController.StopMoveSfx();
    }

    /// <summary>
    /// Looks at the exploration path.
    /// </summary>
    public void LookAtPath(Vector3[] path)
    {
        Vector3 direction = path[0] - path[path.Length - 1];
        Vector3 newRotation = GetRotationByDirection(direction);
        bool isRotateNeeded = IsRotateNeeded(rotationTarget.localEulerAngles, newRotation);

        if (isRotateNeeded)
        {
            float movementTime = CHECKPOINT_EXPLORE_DURATION;
            StartRotate(newRotation, movementTime);
        }
    }

    /// <summary>
    /// Determines whether rotate is needed.
    /// </summary>
    /// <param name="currentRotation">The current rotation.</param>
    /// <param name="targetRotation">The target rotation.</param>
    /// <returns>
    ///   <c>true</c> if [is rotate needed] [the specified current rotation]; otherwise, <c>false</c>.
    /// </returns>
    private bool IsRotateNeeded(Vector3 currentRotation, Vector3 targetRotation)
    {
        // Exact vector equality; a tiny float drift left by a tween counts as needing rotation.
        return currentRotation != targetRotation;
    }

    /// <summary>
    /// Gets the new rotation by the direction of the movement.
    /// </summary>
    /// <param name="localDirection">Direction local.</param>
    /// <returns>Rotation for a specific direction.</returns>
    private Vector3 GetRotationByDirection(Vector3 localDirection)
    {
        Vector3 directionRelativeToChip = target.InverseTransformDirection(localDirection);
        // The x and y signs pick a quadrant. A zero component gives sign +1 in Unity, so a zero
        // vector returns Backward.
        if ((Mathf.Sign(directionRelativeToChip.x) > 0f) && (Mathf.Sign(directionRelativeToChip.y) > 0f))
        {
            return BackwardDirectionEuler;
        }
        else if ((Mathf.Sign(directionRelativeToChip.x) > 0f) && (Mathf.Sign(directionRelativeToChip.y) < 0f))
        {
            return LeftDirectionEuler;
        }
        else if ((Mathf.Sign(directionRelativeToChip.x) < 0f) && (Mathf.Sign(directionRelativeToChip.y) > 0f))
        {
            return RigthDirectionEuler;
        }
        else
        {
            return ForwardDirectionEuler;
        }
    }

    /// <summary>
    /// Start rotation animation.
    /// </summary>
    /// <param name="targetRotation">Target rotation.</param>
    /// <param name="transitionTime">Transition time.</param>
    private void StartRotate(Vector3 targetRotation, float transitionTime)
    {
        Hashtable rotateHash = new Hashtable()
        {
            { "name", ROTATE_TWEEN_NAME },
            { "islocal", true },
            { "rotation", targetRotation },
            { "time", transitionTime },
            { "easetype", iTween.EaseType.easeInOutSine }
        };

        iTween.RotateTo(rotationTarget.gameObject, rotateHash);
    }

    /// <summary>
    /// Starts movement through path.
    /// </summary>
    /// <param name="movementPath">Movement path.</param>
    private void StartMove(Vector3[] movementPath)
    {
        this.movementPath = movementPath;
        Hashtable moveHash = GetMovementHash(movementPath);
        // nextCheckpointIndex starts at 1 so the start point isn't counted as reached; a one-point
        // path targets index 0.
        nextCheckpointIndex = movementPath.Length > 1 ? 1 : 0;
        iTween.MoveTo(target.gameObject, moveHash);
    }

    /// <summary>
    /// Creates iTween object to move on.
    /// </summary>
    /// <param name="movementPath">Path of the movement.</param>
    private Hashtable GetMovementHash(Vector3[] movementPath)
    {
        Hashtable moveHash = new Hashtable()
        {
            { "name", MOVE_TWEEN_NAME },
            { "islocal", true },
            { "movetopath", false },
            { "time", movementPath.Length * CHECKPOINT_EXPLORE_DURATION},
            { "easetype", iTween.EaseType.easeInOutSine }
        };

        // An iTween path needs at least two points, so a single point uses a plain position
        // instead.
        if (movementPath.Length > 1)
        {
            moveHash.Add("path", movementPath);
        }
        else
        {
            moveHash.Add("position", movementPath[0]);
        }

        return moveHash;
    }

    /// <summary>
    /// Tracks the route of the player.
    /// </summary>
    private void TrackMovementRoute()
    {
        if (nextCheckpointIndex < movementPath.Length)
        {
            Vector3 checkpoint = movementPath[nextCheckpointIndex];

            // The check uses distance, not tween completion, so the reach can fire up to 5 units
            // before arrival.
            if ((target.localPosition - checkpoint).magnitude < EPSILON)
            {
                nextCheckpointIndex = GetNextCheckpointIndex();
                // After the last checkpoint, moving stops and Update stops tracking.
                isMoving = nextCheckpointIndex < movementPath.Length;
                // The checkpoint is local to the chip's parent; it is converted to world space for
                // PressTile.
                Vector3 globalCheckpointPosition = transform.parent.TransformPoint(checkpoint);
                explorableMap.PressTile(globalCheckpointPosition);
                OnCheckpointReached();
            }
        }
    }

    /// <summary>
    /// Gets the index of the next checkpoint.
    /// </summary>
    private int GetNextCheckpointIndex()
    {
        return nextCheckpointIndex + 1;
    }

    /// <summary>
    /// Raises the CheckpointReached event.
    /// </summary>
    private void OnCheckpointReached()
    {
        if (CheckpointReached != null)
        {
            CheckpointReached();
        }
    }
}
