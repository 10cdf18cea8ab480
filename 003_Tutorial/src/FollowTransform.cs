/*
 * Moves and turns the owning object to match a target transform, each frame and in edit mode too.
 * Update does nothing without a target. Otherwise it runs the position step and the rotation step,
 * each under its own master flag. Each step reads the current and target world values, skips the
 * frame if every axis is already within its threshold, and replaces only the enabled axes. It then
 * either jumps to the result or moves part of the way there. StartFollow and StopFollow only
 * switch the two master flags.
 */
using System;
using UnityEngine;

/// <summary>
/// Update also runs while editing the scene, so a follower with a target set snaps to it in the
/// editor, not only in play mode.
/// </summary>
[ExecuteInEditMode]
public sealed class FollowTransform : MonoBehaviour
{
    [Tooltip("The transform, whose global position should copy the owner of the script.")]
    [SerializeField]
    private Transform targetToFollow;

    /// <summary>
    /// Compared per axis with the absolute world-space difference. The frame is skipped only when
    /// all three axes are strictly below their thresholds, so a zero component never lets the step
    /// be skipped.
    /// </summary>
    [Tooltip("If the difference between positions of game objects' transform and target's transform is less than this value, it will not trigger changing position of the game object. Threshold is considered to be cut if at least one vector's component has been reached.")]
    [SerializeField]
    private Vector3 positionFollowThreshold;

    [Tooltip("If the difference between rotation of game objects' transform and target's transform is less than this value, it will not trigger changing rotation of the game object. Threshold is considered to be cut if at least one vector's component has been reached.")]
    [SerializeField]
    private Vector3 rotationFollowThreshold;

    [Tooltip("Allow smooth interpolating to the target transform.")]
    [SerializeField]
    private bool smoothFoollow;

    /// <summary>
    /// With smoothing on, this is the fraction of the remaining gap covered each frame: 0.5 halves
    /// the distance every Update, 1 jumps at once, 0 never moves.
    /// </summary>
    [Tooltip("Parameter, defining the smoothness of interpolating to the transform parameters of the target. If set to 1 - game object will copy all transform parameters instantly. If set to 0 - game object will not follow the specified target.")]
    [SerializeField]
    [Range(0.0f, 1.0f)]
    private float smoothnessParameter;

    [Tooltip("Specify if the game object should copy position component of the specified target.")]
    [SerializeField]
    private bool isFollowPosition = true;

    [Tooltip("Specifies if the owner of the script should copy the global X-coordinate of the specified target.")]
    [SerializeField]
    private bool isFollowPositionX = true;

    [Tooltip("Specifies if the owner of the script should copy the global X-coordinate of the specified target.")]
    [SerializeField]
    private bool isFollowPositionY = true;

    [Tooltip("Specifies if the owner of the script should copy the global X-coordinate of the specified target.")]
    [SerializeField]
    private bool isFollowPositionZ = true;

    [Tooltip("Specify if the game object should copy rotation component of the specified target.")]
    [SerializeField]
    private bool isFollowRotation = true;

    [Tooltip("Specifies if the owner of the script should copy X-component (of Euler angles) of rotation of specified target.")]
    [SerializeField]
    private bool isFollowRotationX = true;

    [Tooltip("Specifies if the owner of the script should copy Y-component (of Euler angles) of rotation of specified target.")]
    [SerializeField]
    private bool isFollowRotationY = true;

    [Tooltip("Specifies if the owner of the script should copy Z-component (of Euler angles) of rotation of specified target.")]
    [SerializeField]
    private bool isFollowRotationZ = true;

    public Transform Target 
    { 
        get { return this.targetToFollow; } 
        set 
        { 
            this.targetToFollow = value; 
        } 
    }

    public bool IsFollowPosition 
    { 
        get { return this.isFollowPosition; } 
        set { this.isFollowPosition = value; } 
    }

    public bool IsFollowPositionX 
    { 
        get { return this.isFollowPositionX; }
        set { this.isFollowPositionX = value; } 
    }

    public bool IsFollowPositionY
    { 
        get { return this.isFollowPositionY; } 
        set { this.isFollowPositionY = value; } 
    }

    public bool IsFollowPositionZ
    { 
        get { return this.isFollowPositionZ; } 
        set { this.isFollowPositionZ = value; } 
    }

    public Vector3 PositionFollowThreshold 
    { 
        get { return this.positionFollowThreshold; } 
        set { this.positionFollowThreshold = value; } 
    }

    public bool IsFollowRotation 
    { 
        get { return this.isFollowRotation; } 
        set { this.isFollowRotation = value; } 
    }

    public bool IsFollowRotationX 
    {
        get { return this.isFollowRotationX; } 
        set { this.isFollowRotationX = value; } 
    }

    public bool IsFollowRotationY 
    { 
        get { return this.isFollowRotationY; } 
        set { this.isFollowRotationY = value; } 
    }

    public bool IsFollowRotationZ 
    { 
        get { return this.isFollowRotationZ; } 
        set { this.isFollowRotationZ = value; } 
    }

    public Vector3 RotationFollowThreshold 
    { 
        get { return this.rotationFollowThreshold; } 
        set { this.rotationFollowThreshold = value; } 
    }

    public bool IsSmoothFollow 
    { 
        get { return this.smoothFoollow; } 
        set { this.smoothFoollow = value; } 
    }

    public float SmoothnessParameter 
    { 
        get { return this.smoothnessParameter; } 
        // Clamping happens only through this setter; values set in the Inspector are kept in range
        // by the Range attribute instead.
        set { this.smoothnessParameter = Mathf.Clamp01(value); }
    }

    private void Update()
    {
        // A missing target disables both steps but keeps every flag as set.
        if (this.targetToFollow != null)
        {
            if (this.isFollowPosition)
            {
                this.FollowPosition();
            }

            if (this.isFollowRotation)
            {
                this.FollowRotation();
            }
        }
    }

    /// <summary>
    /// Only the master flags change; the per-axis flags keep their values, so an axis that was
    /// switched off stays off.
    /// </summary>
    public void StartFollow()
    {
        this.isFollowPosition = this.isFollowRotation = true;
    }

    public void StopFollow()
    {
        this.isFollowPosition = this.isFollowRotation = false;
    }

    private void FollowPosition()
    {
        float currX = this.transform.position.x;
        float currY = this.transform.position.y;
        float currZ = this.transform.position.z;

        float targetX = this.targetToFollow.position.x;
        float targetY = this.targetToFollow.position.y;
        float targetZ = this.targetToFollow.position.z;

        // Disabled axes still take part in this check. For example, a threshold of (0.1, 0.1, 0.1)
        // and a gap of (5, 0, 0) still triggers an update even if X following is off. In that case
        // X keeps its own value and Y and Z are snapped.
        bool isProgressedX = Mathf.Abs(currX - targetX) < this.positionFollowThreshold.x;
        bool isProgressedY = Mathf.Abs(currY - targetY) < this.positionFollowThreshold.y;
        bool isProgressedZ = Mathf.Abs(currZ - targetZ) < this.positionFollowThreshold.z;

        if (isProgressedX && isProgressedY && isProgressedZ)
        {
            return;
        }

        // Axes that are switched off keep the object's current world coordinate, so only the
        // chosen components are copied.
        if (this.isFollowPositionX)
        {
            currX = targetX;
        }

        if (this.isFollowPositionY)
        {
            currY = targetY;
        }

        if (this.isFollowPositionZ)
        {
            currZ = targetZ;
        }

        Vector3 newPosition = new Vector3(currX, currY, currZ);

        // Vector3.Lerp clamps t to [0, 1]. With t = 0.25, a gap of 8 units shrinks to 6, then 4.5,
        // so the object approaches the target but never lands exactly on it.
        this.transform.position = this.smoothFoollow 
            ? Vector3.Lerp(this.transform.position, newPosition, this.smoothnessParameter)
            : newPosition;
    }

    private void FollowRotation()
    {
        // Both rotations are read back as Euler angles in the 0 to 360 range that Unity reports,
        // and the mixed result is rebuilt from the chosen components.
        Vector3 currentEulerAngles = this.transform.rotation.eulerAngles;
        float x = currentEulerAngles.x;
        float y = currentEulerAngles.y;
        float z = currentEulerAngles.z;
        
        Vector3 targetEulerAngles = this.targetToFollow.rotation.eulerAngles;
        float targetX = targetEulerAngles.x;
        float targetY = targetEulerAngles.y;
        float targetZ = targetEulerAngles.z;

        // The same all-axes-inside rule as for position applies here, using degrees instead of
        // units.
        bool isProgressedX = Mathf.Abs(x - targetX) < this.rotationFollowThreshold.x;
        bool isProgressedY = Mathf.Abs(y - targetY) < this.rotationFollowThreshold.y;
        bool isProgressedZ = Mathf.Abs(z - targetZ) < this.rotationFollowThreshold.z;

        if (isProgressedX && isProgressedY && isProgressedZ)
        {
            return;
        }

        if (this.isFollowRotationX)
        {
            x = targetX;
        }

        if (this.isFollowRotationY)
        {
            y = targetY;
        }

        if (this.isFollowRotationZ)
        {
            z = targetZ;
        }

        // Quaternion.Euler rebuilds the rotation from the mixed angles, so with only some axes
        // enabled the result combines components taken from two different rotations.
        Quaternion newRotation = Quaternion.Euler(x, y, z);

        // Slerp with the same parameter moves the rotation by a fixed fraction of the remaining
        // angle each frame.
        this.transform.rotation = this.smoothFoollow 
            ? Quaternion.Slerp(this.transform.rotation, newRotation, this.smoothnessParameter)
            : newRotation;
    }
}
