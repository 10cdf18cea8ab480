/*
 * Pins chosen axes of a transform's position and rotation to stored values while the other axes
 * stay free. It runs every LateUpdate, in edit mode as well as play mode. One flag picks world or
 * local space for both position and rotation. Position is constrained before rotation. The public
 * properties only wrap the serialized fields. SetFromCurrent copies the current pose into the
 * stored targets.
 */
using UnityEngine;

[ExecuteInEditMode]
public sealed class ConstraintTransform : MonoBehaviour
{
    /// <summary>
    /// Picks world values (position, rotation) or local ones (localPosition, localRotation) for
    /// reading, writing and capturing with SetFromCurrent.
    /// </summary>
    [SerializeField]
    private bool isGlobalConstraints = true;

    [SerializeField]
    private bool isConstraintRotation = false;

    /// <summary>
    /// Euler angles in degrees. Only components whose axis flag is set are used.
    /// </summary>
    [SerializeField]
    private Vector3 rotationConstraints;

    /// <summary>
    /// With the rotation master flag on but all three axis flags off, the offset is identity and
    /// the rotation is unchanged.
    /// </summary>
    [SerializeField]
    private bool isConstraintRotationX = false;

    [SerializeField]
    private bool isConstraintRotationY = false;

    [SerializeField]
    private bool isConstraintRotationZ = false;

    [SerializeField]
    private bool isConstraintPosition = false;

    [SerializeField]
    private Vector3 positionConstraints;

    [SerializeField]
    private bool isConstraintPositionX = false;

    [SerializeField]
    private bool isConstraintPositionY = false;

    [SerializeField]
    private bool isConstraintPositionZ = false;

    public bool IsGlobalConstraints
    {
        get
        {
            return this.isGlobalConstraints;
        }

        set
        {
            this.isGlobalConstraints = value;
        }
    }

    public bool IsConstraintRotation
    {
        get
        {
            return this.isConstraintRotation;
        }

        set
        {
            this.isConstraintRotation = value;
        }
    }

    public Vector3 RotationConstraints
    {
        get
        {
            return this.rotationConstraints;
        }

        set
        {
            this.rotationConstraints = value;
        }
    }

    public bool IsConstraintRotationX
    {
        get
        {
            return this.isConstraintRotationX;
        }

        set
        {
            this.isConstraintRotationX = value;
        }
    }

    public bool IsConstraintRotationY
    {
        get
        {
            return this.isConstraintRotationY;
        }

        set
        {
            this.isConstraintRotationY = value;
        }
    }

    public bool IsConstraintRotationZ
    {
        get
        {
            return this.isConstraintRotationZ;
        }

        set
        {
            this.isConstraintRotationZ = value;
        }
    }

    public bool IsConstraintPosition
    {
        get
        {
            return this.isConstraintPosition;
        }

        set
        {
            this.isConstraintPosition = value;
        }
    }

    public Vector3 PositionConstraints
    {
        get
        {
            return this.positionConstraints;
        }

        set
        {
            this.positionConstraints = value;
        }
    }

    public bool IsConstraintPositionX
    {
        get
        {
            return this.isConstraintPositionX;
        }

        set
        {
            this.isConstraintPositionX = value;
        }
    }

    public bool IsConstraintPositionY
    {
        get
        {
            return this.isConstraintPositionY;
        }

        set
        {
            this.isConstraintPositionY = value;
        }
    }

    public bool IsConstraintPositionZ
    {
        get
        {
            return this.isConstraintPositionZ;
        }

        set
        {
            this.isConstraintPositionZ = value;
        }
    }

    /// <summary>
    /// LateUpdate runs after every Update in the frame, so this overrides motion set during Update.
    /// </summary>
    private void LateUpdate()
    {
        if (this.isConstraintPosition)
            ConstraintPosition();

        if (this.isConstraintRotation)
            ConstraintRotation();
    }

    private void ConstraintRotation()
    {
        if (this.isGlobalConstraints)
        {
            transform.rotation = this.GetRotation(transform.rotation);
        }
        else
        {
            transform.localRotation = this.GetRotation(transform.localRotation);
        }
    }

    private void ConstraintPosition()
    {
        if (this.isGlobalConstraints)
        {
            transform.position = this.GetPosition(transform.position);
        }
        else
        {
            transform.localPosition = this.GetPosition(transform.localPosition);
        }
    }

    /// <summary>
    /// Removes the current angles of the pinned axes and applies the target angles in their place.
    /// The result is current * inverse(Euler(current pinned)) * Euler(target pinned). For example,
    /// with only Y pinned, a current rotation of (0,30,0) and a target Y of 90, the offset is a 60
    /// degree turn about Y, so the result is (0,90,0).
    /// </summary>
    private Quaternion GetRotation(Quaternion currentRotation)
    {
        // eulerAngles returns values in 0..360, so -30 is read as 330. Its inverse still cancels
        // the same rotation.
        Vector3 currentEulers = currentRotation.eulerAngles;
        float currentRotX = this.isConstraintRotationX ? currentEulers.x : 0;
        float currentRotY = this.isConstraintRotationY ? currentEulers.y : 0;
        float currentRotZ = this.isConstraintRotationZ ? currentEulers.z : 0;
        Vector3 eulerInverse = new Vector3(currentRotX, currentRotY, currentRotZ);
        Quaternion quatInverse = Quaternion.Inverse(Quaternion.Euler(eulerInverse));
        float rotX = this.isConstraintRotationX ? rotationConstraints.x : 0;
        float rotY = this.isConstraintRotationY ? rotationConstraints.y : 0;
        float rotZ = this.isConstraintRotationZ ? rotationConstraints.z : 0;
        Vector3 eulerTarget = new Vector3(rotX, rotY, rotZ);
        Quaternion quat = Quaternion.Euler(eulerTarget);

        Quaternion offset = quatInverse * quat;
        return currentRotation * offset;
    }

    /// <summary>
    /// Adds target minus current on each pinned axis and zero on the others, so pinned components
    /// land exactly on the target. For example, a position of (5,2,3) with only Y pinned to 10
    /// gives an offset of (0,8,0) and a result of (5,10,3).
    /// </summary>
    private Vector3 GetPosition(Vector3 position)
    {
        float currentPosX = this.isConstraintPositionX ? -position.x : 0;
        float currentPosY = this.isConstraintPositionY ? -position.y : 0;
        float currentPosZ = this.isConstraintPositionZ ? -position.z : 0;
        Vector3 currentInverse = new Vector3(currentPosX, currentPosY, currentPosZ);
        float posX = this.isConstraintPositionX ? positionConstraints.x : 0;
        float posY = this.isConstraintPositionY ? positionConstraints.y : 0;
        float posZ = this.isConstraintPositionZ ? positionConstraints.z : 0;
        Vector3 target = new Vector3(posX, posY, posZ);

        Vector3 offset = target + currentInverse;
        return position + offset;
    }

    /// <summary>
    /// Captures all three components whatever the axis flags are, in the space that
    /// isGlobalConstraints selects. If that flag is toggled later, the stored values are read in
    /// the other space. Rotation is stored as eulerAngles in 0..360.
    /// </summary>
    [ContextMenu("SetConstraintsFromCurrent")]
    private void SetFromCurrent()
    {
        Vector3 currentPos = this.isGlobalConstraints ? transform.position : transform.localPosition;
        Quaternion currentRot = this.isGlobalConstraints ? transform.rotation : transform.localRotation;

        positionConstraints = currentPos;
        rotationConstraints = currentRot.eulerAngles;
    }
}
