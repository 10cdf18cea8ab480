/*
 * A chest product with no behavior of its own; it inherits ChestProduct's always-true CanAcquire,
 * slot-based price and acquiring flow.
 */
using Dranera.Troopers.Common;

public sealed class UnlimitedPaidChestProduct : ChestProduct
{
    public UnlimitedPaidChestProduct(IShopComponent shopComponent, ChestSaleSlot saleSlot, ShopProductNewArrivalMarker shopProductNewArrivalMarker)
        : base(shopComponent, saleSlot, shopProductNewArrivalMarker)
    {
    }
}
