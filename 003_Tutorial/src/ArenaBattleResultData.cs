/*
 * Holds the outcome of one arena battle: the simulation record, optional rank numbers, and two
 * read-only views computed from the attacker squad in that simulation.
 */
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;

public class ArenaBattleResultData
{
    public SimulationInfo SimulationInfo { get; set; }

    public int? TotalRankCount { get; set; }

    public int? CurrentRank { get; set; }

    /// <summary>
    /// Compares the attacker squad's wave result with Win; it reads through SimulationInfo with no
    /// null checks, so SimulationInfo must be set first.
    /// </summary>
    public bool IsPlayerWinner
    {
        get { return SimulationInfo.BattleWaveInfo.AttackerSquad.BattleWaveResult == BattleWaveResult.Win; }
    }

    public System.Collections.Generic.IEnumerable<int> AliveSoldierIds
    {
        get { return SimulationInfo.BattleWaveInfo.AttackerSquad.AliveSoldiers.Select(item => item.Identity.Id); }
    }
}
