/*
 * Base for flight visualizers: subclasses move the object and signal progress through the
 * protected OnFlightStarted and OnFlightFinished, which raise the public events.
 * StartFlightToTarget aims at a point with a start speed, and StartFlightToDirection flies a given
 * velocity for a duration.
 */
using System;
using UnityEngine;

public abstract class BulletFlight : MonoBehaviour
{
    public event Action<BulletFlightFinishedEventArgs> FlightFinished;

    public event Action<BulletFlightStartedEventArgs> FlightStarted;

    public abstract bool IsFlying { get; }

    public abstract void StartFlightToTarget(Vector3 endPosition, float startSpeed);

    public abstract void StartFlightToDirection(Vector3 velocity, float duration);

    public abstract void StopFlight();

    protected void OnFlightFinished(BulletFlightFinishedEventArgs e)
    {
        // Copied to a local so an unsubscribe between the check and the call cannot cause a null
        // invoke.
        var handler = this.FlightFinished;
        if (handler != null)
            handler(e);
    }

    protected void OnFlightStarted(BulletFlightStartedEventArgs e)
    {
        var handler = this.FlightStarted;
        if (handler != null)
            handler(e);
    }
}
