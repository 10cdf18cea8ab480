/*
 * Adds lookups to the base shop configuration for in-app purchases, cash products and draft card
 * presentation data. Several base price getters are overridden so that an
 * InvalidOperationException from the base is logged and turned into a zero price, and the caller
 * gets no exception. Cash product data is built again from ShopConfig.CashProductsConfig on every
 * call. Its Amount is converted from the gold price by the base class's GetGoldPriceInCash. The
 * presentation config supplies only the draft card recruit lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Configuration;
using Dranera.Troopers.Common.Configuration.Data;

public sealed class ShopConfiguration : ShopConfigurationBase
{
    private readonly ClientGameConfig cfg;
    private readonly ClientPresentationConfig presentationCfg;


    public ShopConfiguration(ClientGameConfig cfg, ClientPresentationConfig presentationCfg) : base(cfg)
    {
        this.cfg = cfg;
        this.presentationCfg = presentationCfg;
    }


    public bool IsPurchaseExists(string purchaseId)
    {
        return GetInAppPurchase(purchaseId) != null;
    }

    public InAppPurchase GetPurchase(string purchaseId)
    {
        // Unlike the other lookups here, a missing purchase throws instead of logging and
        // returning a fallback.
        if (!IsPurchaseExists(purchaseId))
        {
            throw new InvalidOperationException($"There is no purchase with id {purchaseId} in configuration");
        }

        return GetInAppPurchase(purchaseId);
    }

    /// <summary>
    /// Ids keep the order of InAppPurchasesConfig, and duplicates are kept.
    /// </summary>
    public string[] GetPurchasesIds()
    {
        var purchases = cfg.InAppPurchasesConfig;
        int count = purchases.Count;
        var ids = new string[count];

        for (int i = 0; i < count; i++)
        {
            ids[i] = purchases[i].ProductId;
        }

        return ids;
    }

    public CashProductData GetCashProductData(string productId)
    {
        var products = GetCashProductsData();
        // Scans a freshly built list. When ids repeat, the first match wins.
        var product = products.FirstOrDefault(data => data.Id == productId);

        if (product != null)
        {
            return product;
        }

        Logger.LogError(string.Format("Can't find specified product data with id {0} in configuration.", productId), "CONFIGURATION");

        // An unknown id yields a CashProductData with default field values, not null.
        return new CashProductData();
    }

    public IList<CashProductData> GetCashProductsData()
    {
        var result = new List<CashProductData>();
        var products = cfg.ShopConfig.CashProductsConfig;

        foreach (var product in products)
        {
            var cashProductData = new CashProductData
            {
                Id = product.Id,
                PriceGold = product.PriceGold,
                Amount = GetGoldPriceInCash(product.PriceGold)
            };

            result.Add(cashProductData);
        }

        return result;
    }

    /// <summary>
    /// When the base finds no configuration for the rarity, the price becomes 0 after logging.
    /// </summary>
    public override int GetEquipmentItemPriceCash(Rarity itemRarity, int soldItemsCount, int itemsToBuy)
    {
        try
        {
            return base.GetEquipmentItemPriceCash(itemRarity, soldItemsCount, itemsToBuy);
        }
        catch (InvalidOperationException)
        {
            Logger.LogError(string.Format("A configuration is not found for item's rarity {0}", itemRarity), "CONFIGURATION");
            return 0;
        }
    }

    public double GetInAppPurchaseNormDiscountValue(string productId)
    {
        return 0;
    }

    public override int GetConsumableItemPriceGold(ConsumableItemName consumableItemName)
    {
        try
        {
            return base.GetConsumableItemPriceGold(consumableItemName);
        }
        catch (InvalidOperationException)
        {
            Logger.LogError(string.Format("A price is not configured for consumable item {0}", consumableItemName), "CONFIGURATION");
            return 0;
        }
    }

    public override Price GetChestPrice(ChestName chestName, ChestTier chestTier)
    {
        try
        {
            return base.GetChestPrice(chestName, chestTier);
        }
        catch (InvalidOperationException)
        {
            Logger.LogError(string.Format("Can't find configuration for chest sale with name {0} and tier {1}", chestName, chestTier), "CONFIGURATION");
            // The fallback price has the default PriceType and an amount of 0.
            return new Price(default(PriceType), 0);
        }
    }

    public override Price GetDraftCardPrice(DraftCardName draftCardName, PriceType priceType)
    {
        try
        {
            return base.GetDraftCardPrice(draftCardName, priceType);
        }
        catch (InvalidOperationException)
        {
            Logger.LogError(string.Format("Can't find configuration for draft card sale with name {0} and price type {1}", draftCardName, priceType), "CONFIGURATION");
            return new Price(default(PriceType), 0);
        }
    }

    public IList<DraftCardRecruitPresentationConfig> GetDraftCardSummonPossibleItems(DraftCardName draftCardName)
    {
        // The first presentation entry with a matching name is used.
        var draftCardConfig = presentationCfg.DraftCardsConfig.FirstOrDefault(item => item.Name == draftCardName);

        if (draftCardConfig != null)
        {
            return draftCardConfig.DraftCardRecruitsConfig;
        }

        Logger.LogError(string.Format("Can't find presentation configuration for draft card with name {0}", draftCardName), "CONFIGURATION");

        // An empty array is returned instead of null, so callers can iterate without a check.
        return new DraftCardRecruitPresentationConfig[0];
    }
}
