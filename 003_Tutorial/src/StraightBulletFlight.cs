/*
 * Moves the object in a straight line at constant speed inside a coroutine, raising the base
 * class's started and finished events with the flight velocity.
 */
using System.Collections;
using UnityEngine;

public sealed class StraightBulletFlight : BulletFlight
{
    private Coroutine flightRoutine;

    private bool isFlying;

    public override bool IsFlying
    {
        get
        {
            return isFlying;
        }
    }

    public override void StartFlightToTarget(Vector3 endPosition, float startSpeed)
    {
        flightRoutine = StartCoroutine(FlightCoroutine(transform.position, endPosition, startSpeed));
    }

    public override void StartFlightToDirection(Vector3 velocity, float duration)
    {
        float speed = velocity.magnitude;
        Vector3 startPosition = transform.position;
        Vector3 endPosition = startPosition + (velocity * duration);
        // The end point is derived from the velocity: e.g. velocity (0,0,10) with duration 2 gives
        // an end 20 units ahead and speed 10, so the flight takes 2 s.
        flightRoutine = StartCoroutine(FlightCoroutine(transform.position, endPosition, speed));
    }

    public override void StopFlight()
    {
        // Stopping does not raise the finished event, and isFlying is left unchanged if no flight
        // is running.
        if (flightRoutine != null)
        {
            StopCoroutine(flightRoutine);
            flightRoutine = null;
            isFlying = false;
        }
    }

    private IEnumerator FlightCoroutine(Vector3 startPoint, Vector3 finalPoint, float startSpeed)
    {
        Vector3 positionDelta = finalPoint - startPoint;
        // Example: a 20-unit delta at speed 10 gives a duration of 2 s.
        float flightDuration = positionDelta.magnitude / startSpeed;

        Vector3 currentVelocity = positionDelta.normalized * startSpeed;
        Transform myTransform = transform;

        isFlying = true;

        OnFlightStarted(new BulletFlightStartedEventArgs(currentVelocity));

        float time = 0;

        while (time < flightDuration)
        {
            yield return null;

            time += Time.deltaTime;

            // Clamping makes the last step land exactly on finalPoint even when time overshoots
            // the duration.
            float t = Mathf.Clamp01(time / flightDuration);
            myTransform.position = startPoint + (t * positionDelta);
        }

        // Waits one extra frame at the end position before reporting the finish.
        yield return null;

        flightRoutine = null;

        // Like the other flights, StopFlight also clears isFlying.
        isFlying = false;

        OnFlightFinished(new BulletFlightFinishedEventArgs(currentVelocity));
    }
}
