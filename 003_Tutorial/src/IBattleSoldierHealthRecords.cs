/*
 * Soldier health with a settable Health, an int HealthChanged event and a Killed event.
 */
using System;

public interface IBattleSoldierHealthRecords
{
    event Action<int> HealthChanged;

    event Action Killed;

    int Health { get; set; }

    int MaxHealth { get; }

    bool IsAlive { get; }

    bool IsWounded { get; }
}
