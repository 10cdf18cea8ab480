/*
 * Immutable event data carrying the bullet's velocity at the moment its flight finished.
 */
using UnityEngine;

public class BulletFlightFinishedEventArgs : System.EventArgs
{
    public BulletFlightFinishedEventArgs(Vector3 momentaryVelocity)
    {
        MomentaryVelocity = momentaryVelocity;
    }

    public Vector3 MomentaryVelocity { get; private set; }
}
