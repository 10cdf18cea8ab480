/*
 * Serves shop prices and timers by reading the injected ClientGameConfig on each call. The
 * equipment, chest, consumable and draft card price methods are virtual so derived shops can
 * replace them. Gold and cash conversion is handed to BasicPricesConfig. Lookups that use First
 * throw when no entry matches, while GetInAppPurchase returns null for an unknown product id.
 */
using System;
using System.Linq;
using Dranera.Troopers.Common.Configuration.Data;
using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common.Configuration
{
    public abstract class ShopConfigurationBase : IShopConfigurationBase
    {
        private readonly ClientGameConfig clientGameConfig;

        protected ShopConfigurationBase(ClientGameConfig clientGameConfig)
        {
            AssertUtils.NotNull(clientGameConfig, "clientGameConfig");
            this.clientGameConfig = clientGameConfig;
        }

        public TimeSpan FreeChestAvailabilityInterval
        {
            get { return this.clientGameConfig.ShopConfig.FreeChestAvailabilityInterval; }
        }

        public TimeSpan FreeDraftCardAvailabilityInterval
        {
            get { return this.clientGameConfig.ShopConfig.FreeDraftCardAvailabilityInterval; }
        }

        public InAppPurchase GetInAppPurchase(string productId)
        {
            // Returns null when no product has this id.
            return this.clientGameConfig.InAppPurchasesConfig.FirstOrDefault(item => item.ProductId == productId);
        }

        public int GetCashPriceInGold(int cashAmount)
        {
            return clientGameConfig.BasicPricesConfig.GetCashPriceInGold(cashAmount);
        }

        public int GetGoldPriceInCash(int goldAmount)
        {
            return clientGameConfig.BasicPricesConfig.GetGoldPriceInCash(goldAmount);
        }

        public virtual int GetEquipmentItemPriceCash(Rarity itemRarity, int soldItemsCount, int itemsToBuy)
        {
            AssertUtils.IsValidArg(soldItemsCount >= 0, "soldItemsCount");
            AssertUtils.IsValidArg(itemsToBuy > 0, "itemsToBuy");
            // Start price comes from the first sales entry whose EquipmentSetMaxRarity equals the
            // item rarity; First throws if there is none.
            var itemStartCost = (from item in this.clientGameConfig.ShopConfig.EquipmentSalesConfig
                                 where item.EquipmentSetMaxRarity == itemRarity
                                 select item.EquipmentItemStartPriceCash).First();
            // Prices climb by one start price per item already sold, so lastItemCost is the price
            // of the first item in this purchase.
            var lastItemCost = (soldItemsCount + 1) * itemStartCost;
            // Sums the arithmetic series first, first + step, … for itemsToBuy items as (2·first +
            // (n−1)·step)·n/2. For example, start 10, 2 sold and 3 bought gives (60 + 20)·3/2 =
            // 120 = 30 + 40 + 50. The numerator is always even, so the integer division is exact.
            return ((2 * lastItemCost) + ((itemsToBuy - 1) * itemStartCost)) * itemsToBuy / 2;
        }

        public virtual Price GetChestPrice(ChestName chestName, ChestTier chestTier)
        {
            return this.clientGameConfig.ShopConfig.ChestSalesConfig
                .First(chest => chest.ChestName == chestName && chest.ChestTier == chestTier).Price;
        }

        public virtual int GetConsumableItemPriceGold(ConsumableItemName itemName)
        {
            return this.clientGameConfig.ConsumablesConfig.ConsumableItemsConfig.First(item => item.ItemName == itemName).PriceGold;
        }

        public virtual Price GetDraftCardPrice(DraftCardName cardName, PriceType cardPriceType)
        {
            // Matches both card name and price type, so one card can carry prices in several
            // currencies.
            return this.clientGameConfig.ShopConfig.DraftCardSalesConfig.First(item => item.CardName == cardName && item.CardPrice.Type == cardPriceType).CardPrice;
        }
    }
}
