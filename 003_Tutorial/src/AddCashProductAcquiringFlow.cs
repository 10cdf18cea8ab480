/*
 * Buys a fixed amount of cash for gold. StartAcquiring sends the BuyCash request and does not
 * inspect any result of Send. It then charges the configured gold price, adds the cash to the
 * player's resources, logs the spending and reports success.
 */
using Dranera.Unity.Common.Core;
using Dranera.Troopers.Communication.Common.Models.Shop;

/// <summary>
/// Add cash purchase.
/// </summary>
public sealed class AddCashProductAcquiringFlow : ShopProductAcquiringFlow {

    #region Fields

    private readonly IShopComponent shopComponent;
    private readonly PlayerResources resources;
    private readonly IPriceCollector priceCollector;
    private readonly int cashAmount;

    #endregion

    #region Public Methods

    /// <summary>
    /// cashAmount is both the amount requested from the shop and the key used to look up its gold
    /// price.
    /// </summary>
    public AddCashProductAcquiringFlow(IShopComponent shopComponent, PlayerResources resources, IPriceCollector priceCollector, int cashAmount) {
        this.shopComponent = shopComponent;
        this.resources = resources;
        this.priceCollector = priceCollector;
        this.cashAmount = cashAmount;
    }

    #endregion

    #region ShopProductAcquiringFlow Overrides

    public override void StartAcquiring() {
        shopComponent.BuyCash(cashAmount).Send();
        ProcessAcquireSucceeded();
    }

    #endregion

    #region Private Methods

    private void ProcessAcquireSucceeded() {
        GameConfigProvider configProvider = new GameConfigProvider();
        int priceGold = configProvider.ShopConfiguration.GetCashPriceInGold(cashAmount);
        priceCollector.PayPrice(new Dranera.Troopers.Common.Price(Dranera.Troopers.Common.PriceType.Gold, priceGold));
        resources.AddCash(cashAmount);
        LogResourcePurchase(priceGold);
        LogResourcesIncome(cashAmount);
        // OnAcquireSucceeded runs only after the price is paid and the cash is added, so anything
        // it triggers sees the updated balances.
        OnAcquireSucceeded();
    }

    private void LogResourcePurchase(int priceGold) {
        AnalyticLogger.LogCoinsSpent(AnalyticLogger.CoinsSpentReason.ExtraCash, "Extra cash", priceGold);
    }

    private void LogResourcesIncome(int cashAmount) {
    }
    #endregion
}
