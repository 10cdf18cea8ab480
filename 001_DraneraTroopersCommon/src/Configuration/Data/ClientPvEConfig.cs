/*
 * Groups client PvE campaign configs into story, event and raid lists. The constructor creates
 * each list empty, and private setters mean callers fill them rather than replace them; Version
 * stays null until it is set.
 */
using System.Collections.Generic;

namespace Dranera.Troopers.Common.Configuration.Data
{
    public class ClientPvEConfig
    {
        public ClientPvEConfig()
        {
            StoryCampaigns = new List<ClientCampaignConfig>();
            EventCampaigns = new List<ClientCampaignConfig>();
            RaidCampaigns = new List<ClientCampaignConfig>();
        }

        public string Version { get; set; }

        public IList<ClientCampaignConfig> StoryCampaigns { get; private set; }

        public IList<ClientCampaignConfig> EventCampaigns { get; private set; }

        public IList<ClientCampaignConfig> RaidCampaigns { get; private set; }
    }
}
