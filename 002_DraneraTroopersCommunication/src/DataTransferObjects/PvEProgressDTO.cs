/*
 * PvE state: the squad setup, story campaigns, event and raid campaigns wrapped with a timer each,
 * and descriptors of fully discovered missions.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class PvEProgressDTO
    {
        public FightingSquadSetupDTO SquadSetup { get; set; }

        public IEnumerable<CampaignDTO> StoryCampaigns { get; set; }

        public IEnumerable<SpecialCampaignDTO> EventCampaigns { get; set; }
        
        public IEnumerable<SpecialCampaignDTO> RaidCampaigns { get; set; }

        public IEnumerable<MissionDescriptor> FullyDiscoveredMissions { get; set; }
    }
}
