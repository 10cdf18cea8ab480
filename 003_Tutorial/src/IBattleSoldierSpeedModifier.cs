/*
 * Raises SpeedChanged with an int speed value.
 */
using System;

public interface IBattleSoldierSpeedModifier
{
    event Action<int> SpeedChanged;
}
