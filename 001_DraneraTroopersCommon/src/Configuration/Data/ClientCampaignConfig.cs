/*
 * Client-side campaign description with an id, a disabled flag, and lists of mission configs and
 * difficulty configs.
 */
using System.Collections.Generic;

namespace Dranera.Troopers.Common.Configuration.Data
{
    public class ClientCampaignConfig
    {
        /// <summary>
        /// Both lists are created here and have private setters, so they can be filled but not
        /// replaced.
        /// </summary>
        public ClientCampaignConfig()
        {
            MissionsConfig = new List<ClientMissionConfig>();
            DifficultiesConfig = new List<ClientCampaignDifficultyConfig>();
        }

        public string Id { get; set; }

        public bool IsDisabled { get; set; }

        public IList<ClientMissionConfig> MissionsConfig { get; private set; }

        public IList<ClientCampaignDifficultyConfig> DifficultiesConfig { get; private set; }
    }
}
