/*
 * Buys a chest offered in a ChestSaleSlot. StartAcquiring first asks the slot whether it can be
 * consumed, and if not it fails at once without sending any request. Otherwise it sends BuyChest
 * by chest name, charges the slot price through the price collector, consumes the slot, logs
 * analytics and reports success.
 */
using System;
using Dranera.Unity.Common.Core;
using Dranera.Troopers.Common;
using Dranera.Troopers.Communication.Common.Models.Shop;
using Dranera.Troopers.Communication.Common.Models.Inventory;

/// <summary>
/// Handles only real chests (not advertisement)
/// </summary>
public sealed class ChestProductAcquiringFlow : ShopProductAcquiringFlow {

    #region Fields

    private readonly ChestSaleSlot chestSaleSlot;
    private readonly IShopComponent shopComponent;
    private readonly IPriceCollector priceCollector;

    #endregion

    #region Public Methods

    public ChestProductAcquiringFlow(IShopComponent shopComponent, ChestSaleSlot chestSaleSlot, IPriceCollector priceCollector) {
        this.shopComponent = shopComponent;
        this.chestSaleSlot = chestSaleSlot;
        this.priceCollector = priceCollector;
    }

    #endregion

    #region ShopProductAcquiringFlow Overrides

    public override void StartAcquiring() {
        if (chestSaleSlot.CanConsume()) {
            shopComponent.BuyChest(chestSaleSlot.ChestName).Send();
            ProcessAcquireSucceeded();
        }
        else {
            OnAcquireFailed();
        }
    }

    #endregion

    #region Private Methods

    private void ProcessAcquireSucceeded() {
        priceCollector.PayPrice(chestSaleSlot.Price);
        chestSaleSlot.Consume();
        LogProductPurchase();
        OnAcquireSucceeded();
    }

    #endregion

    #region Logging

    private void LogProductPurchase() {
        // The chest purchase event is logged for any price type, while coin spending is logged
        // only for non-zero gold prices.
        LogCoinsSpent(chestSaleSlot.Price);
        AnalyticLogger.LogChestPurchase((int)chestSaleSlot.ChestTier, chestSaleSlot.ChestName, chestSaleSlot.Price);
    }

    private void LogCoinsSpent(Price price) {
        if (price.Type == PriceType.Gold && !price.IsZero) {
            // The label joins the chest name and its numeric tier, so name N at tier 3 gives
            // "N_Chest_3". The price amount is cast to int for the event.
            AnalyticLogger.LogCoinsSpent(AnalyticLogger.CoinsSpentReason.Chest, string.Format("{0}_Chest_{1}", chestSaleSlot.ChestName, (int)chestSaleSlot.ChestTier), (int)price.Amount);
        }
    }

    #endregion
}
