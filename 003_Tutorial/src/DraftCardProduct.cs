using Dranera.Troopers.Common;

/// <summary>
/// Draft cards of one sale slot. A bought card goes to the player's inventory when the slot is
/// consumed.
/// </summary>
public abstract class DraftCardProduct : ShopProduct
{
    protected DraftCardProduct(IShopComponent shopComponent, DraftCardSaleSlot saleSlot, ShopProductNewArrivalMarker newArrivalMarker)
        : base(GetId(saleSlot), ShopProductContents.DraftCard, newArrivalMarker)
    {
        AssertUtils.NotNull(shopComponent, "shopComponent");

        ShopComponent = shopComponent;
        SaleSlot = saleSlot;
    }

    public DraftCardName DraftCardName
    {
        get { return SaleSlot.CardName; }
    }

    /// <summary>
    /// The price of one card.
    /// </summary>
    public override Price Price
    {
        get { return SaleSlot.CardPrice; }
    }

    protected IShopComponent ShopComponent { get; private set; }

    protected DraftCardSaleSlot SaleSlot { get; private set; }

    public override bool CanAcquire()
    {
        return base.CanAcquire() && SaleSlot.CanConsume();
    }

    /// <summary>
    /// A card may be sold in several currencies, so the price type is part of the id.
    /// </summary>
    private static string GetId(DraftCardSaleSlot saleSlot)
    {
        AssertUtils.NotNull(saleSlot, "saleSlot");

        return string.Format("DraftCard{0}{1}", saleSlot.CardName, saleSlot.CardPrice.Type);
    }
}
