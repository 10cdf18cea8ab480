/*
 * Reports a confirmed purchase with the in-app purchase count, the USD total as a decimal and a
 * gold amount; unlike most argument types here, it does not derive from EventArgs.
 */
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;

public sealed class PurchaseConfirmedEventArgs
{
    public PurchaseConfirmedEventArgs(int inAppsCount, decimal inAppTotalUSD, int goldAmount)
    {
        IAPCount = inAppsCount;
        IAPTotalUSD = inAppTotalUSD;
        GoldAmount = goldAmount;
    }

    public int IAPCount { get; private set; }
    public decimal IAPTotalUSD { get; private set; }
    public int GoldAmount { get; private set; }
}
