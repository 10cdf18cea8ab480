/*
 * Carries an arena battle's simulation data and the resulting rank; the nullable rank fields may
 * be absent.
 */
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class ArenaBattleResultDTO
    {
        public SimulationInfo SimulationInfo { get; set; }

        public int? CurrentRank { get; set; }

        public int? TotalRanksCount { get; set; }
    }
}
