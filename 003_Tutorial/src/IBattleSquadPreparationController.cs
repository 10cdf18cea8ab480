/*
 * Per-wave squad preparation: it lists the player's dead, wounded and alive soldiers, holds the
 * next opponent squad, and takes orders such as heal, reanimate, an air-strike target and
 * attacker-to-victim pairs. Update and the Updated event let listeners refresh.
 */
using System.Collections.Generic;

using Dranera.Troopers.Common.Simulation;
using System;

public interface IBattleSquadPreparationController
{
    ISquadMetaController SquadMetaController { get; }

    BattleSquad NextOpponentSquad { get; set; }

    List<BattleSoldier> PlayerDeadSoldiers { get; }

    List<BattleSoldier> PlayerWoundedSoldiers { get; }

    List<BattleSoldier> PlayerAliveSoldiers { get; }

    bool IsLastWave { get; }

    /// <summary>
    /// A single identity, so at most one soldier is the air-strike target at a time.
    /// </summary>
    SoldierIdentity AirStrikeTarget { get; }

    /// <summary>
    /// Keyed by attacker, so each attacker can hold at most one victim.
    /// </summary>
    IDictionary<SoldierIdentity, SoldierIdentity> AttackerVictimPairs { get; }

    IDictionary<int, int> AttackerArrangement { get; }

    event Action Updated;

    void Update();

    BattleSoldier GetBattleSoldier(SoldierIdentity soldierId);

    bool IsTargetExistForSoldier(SoldierIdentity attackerId);

    bool CanSetAirStrike(SoldierIdentity soldierId);

    void HealSoldier(SoldierIdentity soldierId);

    void ReanimateSoldier(SoldierIdentity soldierId);

    void SetAirStrike(SoldierIdentity soldierId);

    void RemoveAirStrike();

    void SetTargetForSoldier(SoldierIdentity attackerId, SoldierIdentity victimId);

    void RemoveTargetForSoldier(SoldierIdentity attackerId);
}
