/*
 * Moves a transform along a ballistic arc under a constant downward acceleration, using a
 * coroutine that sets the position every frame from closed-form kinematics. StartFlightToTarget
 * solves for a launch angle that reaches a given point at a given speed. StartFlightToDirection
 * first works out where a velocity lands after a duration, then flies there the same way. The
 * coroutine sets isFlying and flightRoutine, raises FlightStarted and, on arrival, clears both and
 * raises FlightFinished with the arrival velocity. StopFlight cancels the coroutine without
 * raising FlightFinished.
 */
using System.Collections;
using UnityEngine;

public sealed class ArcBulletFlight : BulletFlight
{
    private const float GRAVITY_ACCELERATION = 9.8f;
    private Coroutine flightRoutine;
    private bool isFlying;

    public override bool IsFlying
    {
        get
        {
            return this.isFlying;
        }
    }

    public override void StartFlightToTarget(Vector3 endPosition, float startSpeed)
    {
        this.flightRoutine = StartCoroutine(this.FlightCoroutine(this.transform, endPosition, startSpeed));
    }

    public override void StartFlightToDirection(Vector3 velocity, float duration)
    {
        var bulletSpeed = velocity.magnitude;
        var startPosition = transform.position;
        var xDelta = duration * velocity.x;
        // Vertical displacement is vy·t − g·t²/2; for vy = 5 and t = 1 this is 5 − 4.9 = 0.1.
        var yDelta = velocity.y * duration - 0.5f * GRAVITY_ACCELERATION * (duration * duration);
        var zDelta = duration * velocity.z;
        var endPosition = startPosition + new Vector3(xDelta, yDelta, zDelta);

        // Only the speed of the velocity is passed on, and the coroutine solves the angle again
        // using the lower of the two arcs through the end point. A steep input velocity therefore
        // ends at the same point along a flatter path.
        this.flightRoutine = this.StartCoroutine(this.FlightCoroutine(this.transform, endPosition, bulletSpeed));
    }

    public override void StopFlight()
    {
        // Has an effect only while a flight coroutine is stored, and it does not raise
        // FlightFinished.
        if (this.flightRoutine != null)
        {
            this.StopCoroutine(this.flightRoutine);
            this.flightRoutine = null;
            this.isFlying = false;
        }
    }

    #region Private Members

    /// <summary>
    /// Returns the offset after time seconds: horizontal distance grows at a constant speed along
    /// unitVectorXZ, and height follows the gravity formula.
    /// </summary>
    private static Vector3 GetPositionDelta(float time, VectorProjections velocityProjections, Vector3 unitVectorXZ)
    {
        var xzDelta = time * velocityProjections.XZProjectionMagnitude;
        var yDelta = time * velocityProjections.YProjection - 0.5f * GRAVITY_ACCELERATION * (time * time);
        var positionDelta = xzDelta * unitVectorXZ;
        positionDelta.y = yDelta;

        return positionDelta;
    }

    /// <summary>
    /// AddY with the negated y removes the vertical part before normalizing, so a purely vertical
    /// direction yields Vector3.zero.
    /// </summary>
    private static Vector3 GetXZNormalizedProjection(Vector3 direction)
    {
        return direction.AddY(-direction.y).normalized;
    }

    /// <summary>
    /// The horizontal velocity stays constant, and the vertical part drops by g per second.
    /// </summary>
    private static Vector3 GetMomentaryVelocity(float time, VectorProjections velocityProjections, Vector3 unitVectorXZ)
    {
        var yProjection = new Vector3(0, velocityProjections.YProjection - GRAVITY_ACCELERATION * time, 0);
        var xzProjection = unitVectorXZ * velocityProjections.XZProjectionMagnitude;
        var momentarySpeed = yProjection + xzProjection;

        return momentarySpeed;
    }

    private IEnumerator FlightCoroutine(Transform bulletTransform, Vector3 endPosition, float startSpeed)
    {
        var startTime = Time.time;
        var startPosition = bulletTransform.position;

        var positionDelta = endPosition - startPosition;
        var positionDeltaProjections = new VectorProjections(positionDelta);

        var startVelocityProjections = this.GetStartVelocityProjections(
                                                                        positionDeltaProjections.XZProjectionMagnitude, 
                                                                        positionDeltaProjections.YProjection, 
                                                                        startSpeed);

        // Flight time is horizontal distance over horizontal speed, for example 10 units at 5
        // units per second gives 2 seconds.
        var fullFlightTime = positionDeltaProjections.XZProjectionMagnitude / startVelocityProjections.XZProjectionMagnitude;
        var directionUnitVectorXZ = GetXZNormalizedProjection(positionDelta);
        // This is evaluated at fullFlightTime, so FlightStarted carries the arrival velocity, not
        // the launch velocity.
        var currentVelocity = GetMomentaryVelocity(fullFlightTime, startVelocityProjections, directionUnitVectorXZ);

        this.isFlying = true;
        this.OnFlightStarted(new BulletFlightStartedEventArgs(currentVelocity));

        float deltaTime;
        // The loop exits on the first frame where elapsed time reaches the flight time. The
        // transform keeps the last position set inside the loop and is not snapped to endPosition.
        while ((deltaTime = Time.time - startTime) < fullFlightTime)
        {
            var currentPositionDelta = GetPositionDelta(deltaTime, startVelocityProjections, directionUnitVectorXZ);
            bulletTransform.position = startPosition + currentPositionDelta;

            yield return null;
        }

        currentVelocity = GetMomentaryVelocity(fullFlightTime, startVelocityProjections, directionUnitVectorXZ);

        var args = new BulletFlightFinishedEventArgs(currentVelocity);
        // State is cleared before FlightFinished is raised, so handlers see IsFlying as false and
        // can start a new flight.
        this.flightRoutine = null;
        this.isFlying = false;
        this.OnFlightFinished(args);
    }

    /// <summary>
    /// Computes tanθ = v²/(g·x) − √(v⁴ − 2g·y·v² − g²·x²)/(g·x), which is the lower-angle root. For
    /// v = 10, x = 10, y = 0: √396 ≈ 19.9, divided by 98 gives 0.203, and 1.020 − 0.203 = 0.817, so
    /// θ ≈ 39°. If the speed cannot reach the point, the square root argument is negative and
    /// Mathf.Sqrt returns NaN.
    /// </summary>
    private VectorProjections GetStartVelocityProjections(float deltaX, float deltaY, float startSpeed)
    {
        var tan = (1 / (GRAVITY_ACCELERATION * deltaX) *
                   Mathf.Sqrt(Mathf.Pow(startSpeed, 4) - 2 * (GRAVITY_ACCELERATION * deltaY) * Mathf.Pow(startSpeed, 2) - Mathf.Pow(GRAVITY_ACCELERATION, 2) * Mathf.Pow(deltaX, 2)));
        var tanTopPart = Mathf.Pow(startSpeed, 2) / (GRAVITY_ACCELERATION * deltaX) - tan;
        var radians = Mathf.Atan(tanTopPart);
        var projections = new VectorProjections(startSpeed, radians);

        return projections;
    }

    #endregion
}
