/*
 * Collects client presentation data for skills, equipment items, equipment sets, draft cards,
 * offers and raid campaigns. All of it sits under the fixed id PresentationConfig, which is passed
 * to ConfigBase.
 */
using System.Collections.Generic;

namespace Dranera.Troopers.Common.Configuration.Data
{
    public class ClientPresentationConfig : ConfigBase
    {
        /// <summary>
        /// The id is static, so it can be read without an instance. The constructor hands the same
        /// value to the base class.
        /// </summary>
        public static readonly string ConfigId = "PresentationConfig";

        /// <summary>
        /// Each of the six lists starts empty and has a private setter, so only its contents can
        /// change.
        /// </summary>
        public ClientPresentationConfig()
            : base(ConfigId)
        {
            SkillsConfig = new List<SkillPresentationConfig>();
            EquipmentItemsConfig = new List<EquipmentItemPresentationConfig>();
            EquipmentSetsConfig = new List<EquipmentSetPresentationConfig>();
            DraftCardsConfig = new List<DraftCardPresentationConfig>();
            OffersConfig = new List<OfferPresentationConfig>();
            RaidCampaignsConfig = new List<RaidCampaignPresentationConfig>();
        }

        public IList<SkillPresentationConfig> SkillsConfig { get; private set; }

        public IList<EquipmentItemPresentationConfig> EquipmentItemsConfig { get; private set; }

        public IList<EquipmentSetPresentationConfig> EquipmentSetsConfig { get; private set; }

        public IList<DraftCardPresentationConfig> DraftCardsConfig { get; private set; }

        public IList<OfferPresentationConfig> OffersConfig { get; private set; }

        public IList<RaidCampaignPresentationConfig> RaidCampaignsConfig { get; private set; }
    }
}
