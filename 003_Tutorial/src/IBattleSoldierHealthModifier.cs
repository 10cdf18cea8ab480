/*
 * Raises MaxHealthUpdated when a soldier's maximum health changes.
 */
using System;

public interface IBattleSoldierHealthModifier
{
    event Action<BattleSoldierMaxHealthUpdatedEventArgs> MaxHealthUpdated;
}
