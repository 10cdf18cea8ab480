/*
 * A chest product backed by a FreeChestSaleSlot. It exposes the slot's timer and can be acquired
 * only while the slot can be consumed.
 */
using Dranera.Troopers.Common;

public sealed class FreeChestProduct : ChestProduct
{
    public FreeChestProduct(IShopComponent shopComponent, FreeChestSaleSlot saleSlot, ShopProductNewArrivalMarker shopProductNewArrivalMarker)
        : base(shopComponent, saleSlot, shopProductNewArrivalMarker)
    {
    }

    public ITimer Timer
    {
        get
        {
            return this.FreeChestSaleSlot.Timer;
        }
    }

    private FreeChestSaleSlot FreeChestSaleSlot
    {
        get { return (FreeChestSaleSlot)SaleSlot; }
    }

    public override bool CanAcquire()
    {
        // ChestProduct.CanAcquire always returns true, so this comes down to the slot's
        // CanConsume.
        return base.CanAcquire() && this.FreeChestSaleSlot.CanConsume();
    }
}
