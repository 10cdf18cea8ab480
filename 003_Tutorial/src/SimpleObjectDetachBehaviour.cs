/*
 * Throws a detached object along the line from itself to directionEndPoint. Awake caches that
 * world-space direction and a vector perpendicular to it. Detach turns physics on, sets a velocity
 * of the main direction plus a random sideways offset, and adds a spin about the cross product of
 * two such random velocities.
 */
using UnityEngine;

public class SimpleObjectDetachBehaviour : EquipmentDetachBehaviour
{
    [SerializeField]
    private float detachDispersionRadius = 0.2f;

    [SerializeField]
    private float minDetachSpeed = 1f;

    [SerializeField]
    private float maxDetachSpeed = 1f;

    [SerializeField]
    private Transform directionEndPoint;

    private Rigidbody myRigidbody;
    private Vector3 mainDirectionVector;
    private Vector3 orthogonalVectorToMainDirection;

    private void Awake()
    {
        mainDirectionVector = directionEndPoint.position - transform.position;
        Vector3 tempVector = Vector3.one;
        // The cross product with (1,1,1) is perpendicular to the main direction, but zero when the
        // main direction is parallel to (1,1,1). The direction is cached here, so later moves of
        // the end point are not seen.
        orthogonalVectorToMainDirection = Vector3.Cross(mainDirectionVector, tempVector);

        myRigidbody = GetComponent<Rigidbody>();
    }

    public override void Detach()
    {
        Vector3 velocity = GetDetachSpeed();
        Vector3 angularVelocity = GetAngularVelocity(velocity);

        // Physics is enabled before the velocities are set so they act on a non-kinematic body.
        SetEnablePhysics(true);
        ApplyRotation(angularVelocity);
        Detach(velocity);
    }

    private Vector3 GetDetachSpeed()
    {
        float angle = Random.Range(0f, 360f);
        float angleInRadians = Mathf.Deg2Rad * angle;

        // Rotates the perpendicular toward the main direction by a random angle. It then gets a
        // random length up to detachDispersionRadius, scaled by a speed between the min and max.
        Vector3 dispersionNormal = Vector3.RotateTowards(orthogonalVectorToMainDirection, mainDirectionVector, angleInRadians, 1);
        dispersionNormal.Normalize();

        dispersionNormal *= Random.Range(0, detachDispersionRadius);

        float resultSpeed = Random.Range(minDetachSpeed, maxDetachSpeed);

        return mainDirectionVector + dispersionNormal * resultSpeed;
    }

    private Vector3 GetAngularVelocity(Vector3 moveVelocity)
    {
        Vector3 angularVelocity = GetDetachSpeed();
        return Vector3.Cross(moveVelocity, angularVelocity);
    }

    private void ApplyRotation(Vector3 angularVelocity)
    {
        myRigidbody.angularVelocity = angularVelocity;
    }

    private void Detach(Vector3 detachSpeed)
    {
        myRigidbody.velocity = detachSpeed;
    }

    private void SetEnablePhysics(bool isEnabled)
    {
        myRigidbody.isKinematic = !isEnabled;
        myRigidbody.useGravity = isEnabled;
    }

    private void DetachSpeedEndPoint()
    {
        mainDirectionVector = directionEndPoint.position - transform.position;
        Vector3 tempVector = Vector3.one;
        orthogonalVectorToMainDirection = Vector3.Cross(mainDirectionVector, tempVector);

        Vector3 velocity = GetDetachSpeed();

        Vector3 endPointPosition = transform.position + velocity;
        var testObject = new GameObject("EndPoint");
        testObject.transform.parent = transform;
        testObject.transform.position = endPointPosition;
    }
}
