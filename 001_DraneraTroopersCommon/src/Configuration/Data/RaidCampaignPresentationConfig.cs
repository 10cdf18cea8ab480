/*
 * Describes how a raid campaign is shown: its id, difficulty and the equipment sets it may offer.
 */
using System.Collections.Generic;


namespace Dranera.Troopers.Common.Configuration.Data
{
    public class RaidCampaignPresentationConfig
    {
        /// <summary>
        /// The set list starts empty and has a private setter, so callers add to it in place.
        /// </summary>
        public RaidCampaignPresentationConfig()
        {
            PossibleEquipmentSets = new List<EquipmentSetName>();
        }
        
        // Id of campaign.
        public string Id { get; set; }
        // Difficulty.
        public Difficulty Difficulty { get; set; }
        // Possible set names.
        public IList<EquipmentSetName> PossibleEquipmentSets { get; private set; }
    }
}
