/*
 * Moves a grenade along a parabola frame by frame in a coroutine. The launch angle is fixed at 30
 * degrees, and the code solves for the speed needed to reach the target, so the startSpeed
 * argument does not affect the path. FlightStarted reports the launch velocity and FlightFinished
 * the landing velocity. StartFlightToDirection does not move anything: it logs a warning and
 * raises FlightFinished at once. StopFlight cancels the coroutine without a finish event.
 */
using System.Collections;
using UnityEngine;

public sealed class GrenadeFlight : BulletFlight
{
    private const float THROW_ANGLE = 30.0f * Mathf.Deg2Rad;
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
        Logger.LogWarning("Grenade should not miss. Miss behaviour for grenade is not implemented.");
        // FlightFinished is raised synchronously inside this call, with no FlightStarted before
        // it.
        this.OnFlightFinished(new BulletFlightFinishedEventArgs(velocity));
    }

    public override void StopFlight()
    {
        if (this.flightRoutine != null)
        {
            StopCoroutine(this.flightRoutine);
            this.flightRoutine = null;
            this.isFlying = false;
        }
    }

    #region private Members

    private static Vector3 GetXZNormalizedProjection(Vector3 direction)
    {
        // Vector3 is a struct, so zeroing y here leaves the caller's vector unchanged.
        var normalized = direction;
        normalized.y = 0;

        return normalized.normalized;
    }

    private static Vector3 GetPositionDelta(float time, VectorProjections velocityProjections, Vector3 unitVectorXZ)
    {
        var xzDelta = time * velocityProjections.XZProjectionMagnitude;
        var yDelta = time * velocityProjections.YProjection - 0.5f * GRAVITY_ACCELERATION * (time * time);
        var positionDelta = xzDelta * unitVectorXZ;
        positionDelta.y = yDelta;

        return positionDelta;
    }

    private static Vector3 GetMomentaryVelocity(float time, VectorProjections velocityProjections, Vector3 unitVectorXZ)
    {
        var yProjection = new Vector3(0, velocityProjections.YProjection - GRAVITY_ACCELERATION * time, 0);
        var xzProjection = unitVectorXZ * velocityProjections.XZProjectionMagnitude;
        var momentarySpeed = yProjection + xzProjection;

        return momentarySpeed;
    }

    private IEnumerator FlightCoroutine(Transform grenadeTransform, Vector3 endPosition, float startSpeed)
    {
        var startPosition = grenadeTransform.position;

        var positionDelta = endPosition - startPosition;
        var positionDeltaProjections = new VectorProjections(positionDelta);

        var grenadeSpeed = this.GetStartGrenadeSpeed(
                                                     positionDeltaProjections.XZProjectionMagnitude, 
                                                     positionDeltaProjections.YProjection);

        var flightTime = this.GetGrenadeFlightTime(positionDeltaProjections.XZProjectionMagnitude, grenadeSpeed);

        var directionUnitVectorXZ = GetXZNormalizedProjection(positionDelta);
        // Splits the solved speed into horizontal and vertical parts at the fixed throw angle.
        var startVelocityProjections = new VectorProjections(grenadeSpeed, THROW_ANGLE);

        this.isFlying = true;
        // Evaluated at time 0, so FlightStarted carries the launch velocity.
        var currentVelocity = GetMomentaryVelocity(0f, startVelocityProjections, directionUnitVectorXZ);
        this.OnFlightStarted(new BulletFlightStartedEventArgs(currentVelocity));

        var startTime = Time.time;
        float deltaTime;
        // The loop exits on the first frame past the flight time, and the grenade is not snapped
        // to endPosition.
        while ((deltaTime = Time.time - startTime) < flightTime)
        {
            var currentPositionDelta = GetPositionDelta(deltaTime, startVelocityProjections, directionUnitVectorXZ);
            grenadeTransform.position = startPosition + currentPositionDelta;

            yield return null;
        }

        // Reports the velocity at landing time, like ArcBulletFlight.
        currentVelocity = GetMomentaryVelocity(flightTime, startVelocityProjections, directionUnitVectorXZ);

        var args = new BulletFlightFinishedEventArgs(currentVelocity);
        this.flightRoutine = null;
        this.isFlying = false;
        this.OnFlightFinished(args);
    }

    /// <summary>
    /// Solves v = √(g·x² / (2(x·tanθ − y))) / cosθ, with g taken from Physics.gravity. For x = 10,
    /// y = 0 and g = 9.8: 980 / 11.547 ≈ 84.9, √ ≈ 9.21, and dividing by 0.866 gives about 10.64.
    /// If the target is at or above the 30° line, the denominator is not positive and no real speed
    /// exists.
    /// </summary>
    private float GetStartGrenadeSpeed(float deltaX, float deltaY)
    {
        var projectionAngleTangent = Mathf.Tan(THROW_ANGLE);
        var denominator = 2 * (projectionAngleTangent * deltaX - deltaY);
        var numerator = Physics.gravity.magnitude * (deltaX * deltaX);
        var result = Mathf.Sqrt(numerator / denominator) / Mathf.Cos(THROW_ANGLE);

        return result;
    }

    private float GetGrenadeFlightTime(float xDelta, float startSpeed)
    {
        // Horizontal distance over horizontal speed, for example 10 / (10.64 · 0.866) ≈ 1.09
        // seconds.
        var flightTime = xDelta / (Mathf.Cos(THROW_ANGLE) * startSpeed);

        return flightTime;
    }

    #endregion
}
