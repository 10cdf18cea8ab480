/*
 * Immutable event data carrying how long a shooting sequence lasts.
 */
using System;

public class ShootingStartedEventArgs : EventArgs
{
    public ShootingStartedEventArgs(float shootingDuration)
    {
        ShootingDuration = shootingDuration;
    }

    public float ShootingDuration { get; private set; }
}
