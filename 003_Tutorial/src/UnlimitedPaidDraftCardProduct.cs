using System.Collections.Generic;
using Dranera.Troopers.Common;

/// <summary>
/// Draft cards sold without limit, one or a bundle at a time; the player pays the slot's price for
/// each card once the purchase succeeds.
/// </summary>
public sealed class UnlimitedPaidDraftCardProduct : DraftCardProduct, IDraftCardProduct
{
    /// <summary>
    /// The numbers of cards that one purchase can buy.
    /// </summary>
    private static readonly int[] AMOUNT_OPTIONS = { 1, 10 };

    private int amountToAcquire = 1;

    public UnlimitedPaidDraftCardProduct(IShopComponent shopComponent, DraftCardSaleSlot saleSlot, ShopProductNewArrivalMarker newArrivalMarker)
        : base(shopComponent, saleSlot, newArrivalMarker)
    {
    }

    public Dictionary<int, Price> GetPriceOptions()
    {
        var options = new Dictionary<int, Price>(AMOUNT_OPTIONS.Length);
        foreach (var amount in AMOUNT_OPTIONS)
        {
            options.Add(amount, Price * amount);
        }

        return options;
    }

    public void Acquire(int count)
    {
        AssertUtils.IsValidArg(count > 0, "count");

        amountToAcquire = count;
        Acquire();
    }

    protected override ShopProductAcquiringFlow CreateAcquiringFlow()
    {
        var price = Price * amountToAcquire;
        var acquiringFlow = new DraftCardProductAcquiringFlow(ShopComponent, SaleSlot, amountToAcquire);
        acquiringFlow.AcquireSucceeded += () => PriceCollector.PayPrice(price);
        // A plain Acquire buys one card.
        amountToAcquire = 1;
        return acquiringFlow;
    }
}
