/*
 * Client-side mission description with an id, a location and settings for each difficulty.
 */
using System.Collections.Generic;

namespace Dranera.Troopers.Common.Configuration.Data
{
    public class ClientMissionConfig
    {
        /// <summary>
        /// The difficulty list starts empty and its setter is private.
        /// </summary>
        public ClientMissionConfig()
        {
            DifficultiesConfig = new List<ClientMissionDifficultyConfig>();
        }

        public string Id { get; set; }

        public MissionLocationName LocationName { get; set; }

        public IList<ClientMissionDifficultyConfig> DifficultiesConfig { get; private set; }
    }
}
