/*
 * Immutable event data holding the bullet's velocity at the moment it struck a target.
 */
using UnityEngine;

public class BulletHitTargetEventArgs : System.EventArgs
{
    public BulletHitTargetEventArgs(Vector3 momentaryVelocity)
    {
        // The constructor argument is stored under the name HitVelocity.
        HitVelocity = momentaryVelocity;
    }

    public Vector3 HitVelocity { get; private set; }
}
