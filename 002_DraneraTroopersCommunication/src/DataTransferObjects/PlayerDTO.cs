/*
 * Aggregates the player state sent to the client, which RegistrationResponseDTO and
 * LoginResponseDTO return as Player. Scalar fields cover identity, currencies, experience,
 * purchases and flags. Each nested DTO covers one area: army, inventory, social connections, PvE
 * and PvP progress, offers, energy, the started mission, the three sale progresses and ad rewards.
 */
using System;
using System.Collections.Generic;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.MissionMap;
using Dranera.Troopers.Common.Simulation;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class PlayerDTO
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string AuthToken { get; set; }

        public int Cash { get; set; }

        public int Gold { get; set; }

        public int GloryPoints { get; set; }

        public int Experience { get; set; }

        public string Country { get; set; }

        public string Group { get; set; }

        public DateTime RegistrationDate { get; set; }

        public int IAPCount { get; set; }

        /// <summary>
        /// IAPTotalUSD is a decimal, matching InAppPurchaseResponseDTO, so money totals avoid
        /// binary floating-point rounding.
        /// </summary>
        public decimal IAPTotalUSD { get; set; }

        public int RenamesCount { get; set; }

        public ArmyDTO Army { get; set; }

        public InventoryDTO Inventory { get; set; }

        public SocialConnectionsDTO SocialConnections { get; set; }

        public PvEProgressDTO PvEProgress { get; set; }

        public PvPProgressDTO PvPProgress { get; set; }

        public OfferProgressDTO OfferProgress { get; set; }

        public EnergyDTO Energy { get; set; }

        /// <summary>
        /// CurrentMission holds the started mission's map, position, stash and soldiers when one is
        /// underway.
        /// </summary>
        public StartedMissionDTO CurrentMission { get; set; }

        public EquipmentSaleProgressDTO EquipmentSaleProgress { get; set; }

        public ChestSaleProgressDTO ChestSaleProgress { get; set; }

        public DraftCardSaleProgressDTO DraftCardSaleProgress { get; set; }

        public IEnumerable<String> TutorialProgress { get; set; }

        public IEnumerable<ChatChannelInfo> ChatChannels { get; set; }

        public AdRewardsDTO AdRewards { get; set; }

        public Boolean IsTestMode { get; set; }

        public Boolean IsAnalyticsDisabled { get; set; }

        public Boolean IsGDPRAccepted { get; set; }
    }
}
