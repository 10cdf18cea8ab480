/*
 * Completes a cash purchase described by a CashProductData. StartAcquiring sends BuyCash with the
 * product amount, then logs analytics, plays the cash collect sound and reports success. This
 * class makes no local price payment or resource change.
 */
using Dranera.Unity.Common.Core;
using Dranera.Troopers.Communication.Common.Models.Shop;

/// <summary>
/// Actual cash purchase.
/// </summary>
public sealed class CashAcquiringFlow : ShopProductAcquiringFlow {

    #region Fields

    private readonly IShopComponent shopComponent;
    private readonly CashProductData productData;

    #endregion

    #region Public Methods

    public CashAcquiringFlow(IShopComponent shopComponent, CashProductData productData) {
        this.shopComponent = shopComponent;
        this.productData = productData;
    }

    #endregion

    #region ShopProductAcquiringFlow Overrides

    public override void StartAcquiring() {
        shopComponent.BuyCash(productData.Amount).Send();
        ProcessAcquireSucceeded(productData);
    }

    #endregion

    #region Private Methods

    private void ProcessAcquireSucceeded(CashProductData cashProductData) {
        LogProductPurchase(cashProductData.PriceGold, cashProductData.Amount);
        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.GetCollectResourceSFXKey(TopPanelResource.Cash));
        OnAcquireSucceeded();
    }

    #endregion

    #region Logging

    private void LogProductPurchase(int coinsSpent, int cashAmount) {
        LogCoinsSpent(coinsSpent, cashAmount);
        // The cash purchase event is logged whatever the gold price is, including zero.
        AnalyticLogger.LogCashPurchase(cashAmount, coinsSpent);
    }

    private void LogCoinsSpent(int coinsSpent, int cashAmount) {
        // Coins-spent events are skipped for products with no gold price. The label divides the
        // amount by 1000 with integer division, so 5000 gives "5K_cash" and 2500 gives "2K_cash".
        if (coinsSpent > 0) {
            AnalyticLogger.LogCoinsSpent(AnalyticLogger.CoinsSpentReason.Cash, string.Format("{0}K_cash", cashAmount / 1000), coinsSpent);
        }
    }

    #endregion

}
