/*
 * One side of a battle: its name, camp, health and max health, alive soldiers and defeat state,
 * plus health-changed and soldier-killed events.
 */
using System;
using System.Collections.Generic;

using Dranera.Troopers.Common.Simulation;

public interface IBattleSquad
{
    event Action<IBattleSquad> HealthChanged;

    event Action<BattleSoldier> SoldierKilled;

    string Name { get; }

    Camp Camp { get; }

    int Health { get; }

    int MaxHealth { get; }

    List<BattleSoldier> AliveSoldiers { get; }

    bool IsDefeated { get; }
}
