/*
 * Abstract component that moves its own object: subclasses implement a flight to a point, or along
 * a velocity, over a duration, and read the easing of progress from the serialized speed curve.
 */
using UnityEngine;

public abstract class FlightBehaviour : MonoBehaviour
{
    [SerializeField]
    private AnimationCurve speedCurve;

    protected FlightBehaviour()
    {
    }

    protected AnimationCurve SpeedCurve
    {
        get
        {
            return this.speedCurve;
        }
    }

    public abstract void StartFlightToPosition(Vector3 from, Vector3 to, float duration);

    public abstract void StartFlightToDirection(Vector3 from, Vector3 velocity, float duration);
}
