/*
 * Shop settings: an equipment weight multiplier and sale duration, a ratio of discovered sets
 * needed for the next tier, a gold offer multiplier, and availability intervals for free chests
 * and free draft cards. It also holds lists of cash products, promoted sets, equipment sales,
 * chest and draft card sale slots, and offers.
 */
using System;
using System.Collections.Generic;

namespace Dranera.Troopers.Common.Configuration.Data
{
    public class ShopConfig
    {
        /// <summary>
        /// Each of the six lists starts empty behind a private setter, so code outside this class
        /// can fill them but not swap them out.
        /// </summary>
        public ShopConfig()
        {
            CashProductsConfig = new List<CashProductConfig>();
            PromotedEquipmentSets = new List<EquipmentSetName>();
            EquipmentSalesConfig = new List<EquipmentSaleConfig>();
            ChestSalesConfig = new List<ChestSaleSlotConfig>();
            DraftCardSalesConfig = new List<DraftCardSaleSlotConfig>();
            OffersConfig = new List<OfferConfig>();
        }

        public double EquipmentWeightMultiplier { get; set; }

        public TimeSpan EquipmentSaleDuration { get; set; }

        public double DiscoveredEquipmentSetsRatioForNextTier { get; set; }

        public double GoldOfferMultiplier { get; set; }

        public TimeSpan FreeChestAvailabilityInterval { get; set; }

        public TimeSpan FreeDraftCardAvailabilityInterval { get; set; }

        public IList<CashProductConfig> CashProductsConfig { get; private set; }

        public IList<EquipmentSetName> PromotedEquipmentSets { get; private set; }

        public IList<EquipmentSaleConfig> EquipmentSalesConfig { get; private set; }

        public IList<ChestSaleSlotConfig> ChestSalesConfig { get; private set; }

        public IList<DraftCardSaleSlotConfig> DraftCardSalesConfig { get; private set; }

        public IList<OfferConfig> OffersConfig { get; private set; }
    }
}
