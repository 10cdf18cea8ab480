/*
 * Buys one consumable item for gold. StartAcquiring sends BuyConsumableItem by name and does not
 * inspect any result of Send. It then looks up the item's gold price in the shop configuration,
 * charges it through the price collector, adds the item via the refilling service, logs the coin
 * spending and reports success. The price type is fixed to Gold here, whatever the configuration
 * holds.
 */
using Dranera.Unity.Common.Core;
using Dranera.Troopers.Common;
using Dranera.Troopers.Communication.Common.Models.Shop;
using Dranera.Troopers.Communication.Extensions;
using ConsumableItemName = Dranera.Troopers.Common.ConsumableItemName;

/// <summary>
/// Price is currently only in Gold.
/// </summary>
public sealed class ConsumableProductAcquiringFlow : ShopProductAcquiringFlow {

    #region Fields

    private readonly IShopComponent shopComponent;
    private readonly IPriceCollector priceCollector;
    private readonly ConsumableItemName consumableName;
    private readonly IConsumableRefilling consumableRefilling;

    #endregion

    #region Public Methods

    public ConsumableProductAcquiringFlow(IShopComponent shopComponent, IPriceCollector priceCollector, IConsumableRefilling consumableRefilling, ConsumableItemName consumableName) {
        this.shopComponent = shopComponent;
        this.priceCollector = priceCollector;
        this.consumableRefilling = consumableRefilling;
        this.consumableName = consumableName;
    }

    #endregion

    #region ShopProductAcquiringFlow Overrides

    public override void StartAcquiring() {
        shopComponent.BuyConsumableItem(consumableName).Send();
        ProcessAcquireSucceeded();
    }

    #endregion

    #region Private Methods

    private void ProcessAcquireSucceeded() {
        GameConfigProvider configProvider = new GameConfigProvider();
        int priceGold = configProvider.ShopConfiguration.GetConsumableItemPriceGold(consumableName);
        priceCollector.PayPrice(new Price(PriceType.Gold, priceGold));
        // Each successful call adds the item once, and only after the gold has been charged.
        consumableRefilling.AddConsumableItem(consumableName);
        LogResourcePurchase(priceGold);
        OnAcquireSucceeded();
    }

    private void LogResourcePurchase(int priceGold) {
        // The item name's ToString value serves as the analytics label.
        AnalyticLogger.LogCoinsSpent(AnalyticLogger.CoinsSpentReason.Consumable, consumableName.ToString(), priceGold);
    }

    #endregion

}
