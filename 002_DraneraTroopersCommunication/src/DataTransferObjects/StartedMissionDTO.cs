/*
 * State of a mission in progress: its campaign and difficulty, the current and optional previous
 * point, the stash, discovered and explored point ids, all soldiers with health, the battle being
 * prepared and the map.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.MissionMap;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class StartedMissionDTO
    {
        public string Id { get; set; }

        public string CampaignId { get; set; }

        public Difficulty CampaignDifficulty { get; set; }

        public int CurrentPointId { get; set; }

        public int? PreviousPointId { get; set; }

        public Stash Stash { get; set; }

        public IEnumerable<int> DiscoveredPoints { get; set; }

        public IEnumerable<int> ExploredPoints { get; set; }

        public IEnumerable<SoldierInMissionDTO> AllSoldiers { get; set; }

        public BattleWavePreparingStateDTO CurrentBattle { get; set; }

        public MapData Map { get; set; }
    }
}
