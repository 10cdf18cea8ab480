/*
 * Immutable payload holding the bullet's velocity at the moment its flight starts.
 */
using UnityEngine;

public class BulletFlightStartedEventArgs
{
    public BulletFlightStartedEventArgs(Vector3 momentaryVelocity)
    {
        MomentaryVelocity = momentaryVelocity;
    }

    public Vector3 MomentaryVelocity { get; private set; }
}
