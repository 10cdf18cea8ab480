/*
 * Extends the exploration outcome for a battle point with the wave preparing state, the battle's
 * simulation data and the current battle reward.
 */
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.MissionMap;
using Dranera.Troopers.Common.Simulation;
using Dranera.Troopers.Common.SoldierNaming;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class BattlePointExplorationOutcomeDTO : ExplorationOutcomeDTO
    {
        public BattleWavePreparingStateDTO BattleWavePreparingState { get; set; }

        public SimulationInfo SimulationInfo { get; set; }

        public PlayerReward CurrentBattleReward { get; set; }
    }
}
