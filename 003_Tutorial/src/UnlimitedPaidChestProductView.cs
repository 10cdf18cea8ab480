/*
 * Chest view for unlimited paid chests; all of its behavior comes from ChestProductView.
 */
using Dranera.Troopers.Common;

public sealed class UnlimitedPaidChestProductView : ChestProductView
{
    public override bool CanShow(ShopProduct product)
    {
        return product is UnlimitedPaidChestProduct;
    }
}
