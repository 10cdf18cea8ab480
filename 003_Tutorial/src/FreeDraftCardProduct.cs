/// <summary>
/// One free draft card, available again once the slot's timer has run out.
/// </summary>
public sealed class FreeDraftCardProduct : DraftCardProduct
{
    public FreeDraftCardProduct(IShopComponent shopComponent, FreeDraftCardSaleSlot saleSlot, ShopProductNewArrivalMarker newArrivalMarker)
        : base(shopComponent, saleSlot, newArrivalMarker)
    {
    }

    /// <summary>
    /// The time until the next free card.
    /// </summary>
    public ITimer Timer
    {
        get { return ((FreeDraftCardSaleSlot)SaleSlot).Timer; }
    }

    protected override ShopProductAcquiringFlow CreateAcquiringFlow()
    {
        return new DraftCardProductAcquiringFlow(ShopComponent, SaleSlot, 1);
    }
}
