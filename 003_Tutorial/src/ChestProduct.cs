/*
 * A shop product that sells a chest described by a ChestSaleSlot. Name, tier and price are read
 * from the slot on each access. Acquisition uses a ChestProductAcquiringFlow built from the slot
 * and the base class's price collector.
 */
using Dranera.Troopers.Common;

public class ChestProduct : ShopProduct
{
    private readonly IShopComponent shopComponent;

    /// <summary>
    /// The id is the word Chest followed by the chest name and then the tier. For example, name X
    /// and tier Y give "ChestXY".
    /// </summary>
    public ChestProduct(IShopComponent shopComponent, ChestSaleSlot saleSlot, ShopProductNewArrivalMarker shopProductNewArrivalMarker)
        : base(GetId(saleSlot.ChestName, saleSlot.ChestTier), ShopProductContents.Chest, shopProductNewArrivalMarker)
    {
        this.shopComponent = shopComponent;
        SaleSlot = saleSlot;
    }

    public ChestName ChestName
    {
        get
        {
            return SaleSlot.ChestName;
        }
    }

    public ChestTier ChestTier
    {
        get
        {
            return SaleSlot.ChestTier;
        }
    }

    public override Price Price
    {
        get { return SaleSlot.Price; }
    }

    protected ChestSaleSlot SaleSlot { get; private set; }

    public override bool CanAcquire()
    {
        // Always acquirable at this level; FreeChestProduct narrows this with its slot's consume
        // check.
        return true;
    }

    protected override ShopProductAcquiringFlow CreateAcquiringFlow()
    {
        return new ChestProductAcquiringFlow(shopComponent, SaleSlot, PriceCollector);
    }

    private static string GetId(ChestName chestName, ChestTier chestTier)
    {
        return string.Format("Chest{0}{1}", chestName, chestTier);
    }
}
