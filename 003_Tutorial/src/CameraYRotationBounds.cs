/*
 * Computes the yaw range allowed for the object driven by rotationController, so that the camera's
 * horizontal view stops at two optional blocker transforms. When a blocker is not assigned, the
 * matching inspector limit is used instead. The limits are recomputed at Start, in LateUpdate
 * whenever the target's position has changed, and whenever SetBorders moves the blockers. Each
 * blocker is measured as an angle around the parent's up axis away from the parent's forward
 * direction. That angle is pulled inward by half the horizontal view angle and turned into a
 * global Y angle between -180 and 180, which GameObjectYRotationController reads for clamping.
 */
using Dranera.Utils.Unity.Editor;
using UnityEngine;


public sealed class CameraYRotationBounds : MonoBehaviour
{
    [SerializeField]
    private GameObjectYRotationController rotationController;

    [SerializeField]
    private Camera targetCamera;

    [Tooltip("Maximal horizontal angle available.")]
    [SerializeField]
    private float horizontalAngleMax = 360f;

    [Tooltip("Minimal horizontal angle available.")]
    [SerializeField]
    private float horizontalAngleMin = -360f;

    [OptionalProperty]
    [SerializeField]
    private Transform leftBlocker;

    [OptionalProperty]
    [SerializeField]
    private Transform rightBlocker;

    private float? cameraHorizontalViewAngle;
    private Transform cameraTransform;
    private Vector3 lastCameraPosition;

    public float MinHorizontalAngle { get; private set; }
    public float MaxHorizontalAngle { get; private set; }

    private float CameraHorizontalViewAngle
    {
        get
        {
            // The horizontal view is approximated as vertical field of view times aspect, e.g. 60
            // * 1.5 = 90 degrees; it is recomputed on every read, so a change in aspect is picked
            // up.
            cameraHorizontalViewAngle = targetCamera.fieldOfView * targetCamera.aspect;
            return cameraHorizontalViewAngle.Value;
        }
    }

    private Transform TargetTransform
    {
        get
        {
            // This caches the rotation controller's transform, not the camera's, and is the object
            // whose position and parent are used in every angle calculation below.
            if (!cameraTransform)
            {
                cameraTransform = rotationController.transform;
            }

            return cameraTransform;
        }
    }

    private void Start()
    {
        lastCameraPosition = TargetTransform.position;
        UpdateMinAndMaxAngles();
    }

    private void LateUpdate()
    {
        // Only a change in position triggers a recompute; a rotation alone does not, because the
        // limits are measured from the parent frame.
        if (TargetTransform.position != lastCameraPosition)
        {
            lastCameraPosition = TargetTransform.position;
            UpdateMinAndMaxAngles();
        }
    }

    public void SetBorders(Vector3 leftBorderPosition, Vector3 rightBorderPosition)
    {
        // Both blockers must be assigned here, since their positions are written directly.
        leftBlocker.position = leftBorderPosition;
        rightBlocker.position = rightBorderPosition;
        UpdateMinAndMaxAngles();
    }

    private void UpdateMinAndMaxAngles()
    {
        MinHorizontalAngle = GetHorizontalMinAngle();
        MaxHorizontalAngle = GetHorizontalMaxAngle();
    }

    private float GetHorizontalMaxAngle()
    {
        if (rightBlocker)
        {
            // This needs TargetTransform to have a parent, whose up and forward vectors define the
            // measuring frame.
            var angle = GetAngle(rightBlocker.position, TargetTransform.parent.up);
            // The right edge of the view must reach the blocker, so half the view is subtracted,
            // e.g. blocker at 80 with a 90 degree view gives 35.
            var localAngle = angle - (CameraHorizontalViewAngle / 2f);
            return GetGlobalAngle(localAngle);
        }

        return horizontalAngleMax;
    }

    private float GetHorizontalMinAngle()
    {
        if (leftBlocker)
        {
            var angle = GetAngle(leftBlocker.position, TargetTransform.parent.up);
            // The left side mirrors the right, e.g. blocker at 80 with a 90 degree view gives -80
            // + 45 = -35.
            var localAngle = (-1f * angle) + (CameraHorizontalViewAngle / 2f);
            return GetGlobalAngle(localAngle);
        }

        return horizontalAngleMin;
    }

    private  float GetAngle(Vector3 blockPoint, Vector3 axisNormalizedVector)
    {
        // Both planes pass through the target and contain the axis, one through the blocker and
        // one through the forward point. The angle between their normals is the unsigned 0..180
        // rotation around the axis, so the side comes from which blocker is measured.
        var normVector = TargetTransform.position + TargetTransform.parent.forward;
        var zVectorForAxis = TargetTransform.position + axisNormalizedVector;
        var blockPlane = new Plane(TargetTransform.position, zVectorForAxis, blockPoint);
        var projectionPlane = new Plane(TargetTransform.position, zVectorForAxis, normVector);

        return Vector3.Angle(projectionPlane.normal, blockPlane.normal);
    }

    private float GetGlobalAngle(float localAngle)
    {
        // The local yaw is composed with the parent's rotation and then read back as a global Y
        // angle.
        var vector = Quaternion.Euler(0f, localAngle, 0f);
        var localRotation = TargetTransform.parent.rotation * vector;
        return GetFormatedAngle(localRotation.eulerAngles.y);
    }

    private float GetFormatedAngle(float angle)
    {
        // Euler Y comes back in 0..360 and is mapped to -180..180, e.g. 350 becomes -10.
        if (angle > 180f)
        {
            return angle - 360f;
        }

        return angle;
    }
}
