/*
 * Containers for a PvE battle wave. BattleWavePreparingStateData lists a wave's enemies with its
 * index and the total wave count, and each enemy carries health and a fighter index.
 * SetupBattleWaveData bundles default targets, attacker arrangement and an optional airstrike
 * target id, all fixed at construction.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common;

public sealed class BattleWavePreparingStateData
{
    public IEnumerable<EnemyInBattleWaveData> Enemies { get; set; }

    public int WaveIndex { get; set; }

    public int WavesCount { get; set; }
}

public sealed class EnemyInBattleWaveData
{
    public EnemySoldierData Enemy { get; set; }
    public int Health { get; set; }
    public int FighterIndex { get; set; }
}

public class SetupBattleWaveData
{
    /// <summary>
    /// The dictionaries are stored by reference, not copied, so later changes the caller makes to
    /// them show through these properties.
    /// </summary>
    public SetupBattleWaveData(
        IDictionary<int, int> defaultTargets,
        IDictionary<int, int> attackerArrangement,
        int? airstrikeTargetId)
    {
        DefaultTargets = defaultTargets;
        AttackerArrangement = attackerArrangement;
        AirstrikeTargetId = airstrikeTargetId;
    }

    public IDictionary<int, int> DefaultTargets { get; private set; }
    public IDictionary<int, int> AttackerArrangement { get; private set; }
    public int? AirstrikeTargetId { get; private set; }
}
