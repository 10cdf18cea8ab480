/*
 * Describes a campaign by id and difficulty, listing each mission's completion and discovery
 * state.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class CampaignDTO
    {
        public string Id { get; set; }

        public Difficulty Difficulty { get; set; }

        public IEnumerable<MissionDTO> Missions { get; set; }
    }
}
