using Dranera.Troopers.Common;

/// <summary>
/// The equipment items of one sale slot: bought one at a time or all that are left, each sold item
/// making the next one dearer. The slot counts the items sold as soon as a purchase succeeds.
/// </summary>
public sealed class EquipmentProduct : ShopProduct
{
    /// <summary>
    /// Items come from the shop at level zero, the level at which the sale provider counts them as
    /// owned.
    /// </summary>
    private const int SOLD_ITEM_LEVEL = 0;

    private readonly IShopComponent shopComponent;
    private readonly EquipmentSaleSlotData saleSlot;
    private readonly EquipmentSaleProvider saleProvider;
    private readonly IInventoryAccess<EquipmentItem> equipmentInventory;

    private EquipmentAcquiringFlow.EquipmentAcquiringType acquiringType = EquipmentAcquiringFlow.EquipmentAcquiringType.One;

    public EquipmentProduct(IShopComponent shopComponent, EquipmentSaleSlotData saleSlot, EquipmentSaleProvider saleProvider,
        IInventoryAccess<EquipmentItem> equipmentInventory, ShopProductNewArrivalMarker newArrivalMarker)
        : base(GetId(saleSlot), ShopProductContents.SoldierEquipment, newArrivalMarker)
    {
        AssertUtils.NotNull(shopComponent, "shopComponent");
        AssertUtils.NotNull(saleProvider, "saleProvider");
        AssertUtils.NotNull(equipmentInventory, "equipmentInventory");

        this.shopComponent = shopComponent;
        this.saleSlot = saleSlot;
        this.saleProvider = saleProvider;
        this.equipmentInventory = equipmentInventory;
        EquipmentItem = new EquipmentItem(new EquipmentItemIdentity(saleSlot.EquipmentItemName, saleSlot.Rarity, SOLD_ITEM_LEVEL));
    }

    public EquipmentItem EquipmentItem { get; private set; }

    public int ItemsLeft
    {
        get { return saleSlot.Capacity - saleSlot.SuppliedCount; }
    }

    public int OwnedCount
    {
        get { return saleProvider.GetOwnedCount(saleSlot); }
    }

    /// <summary>
    /// The best soldier who wears this item, or null when nobody does.
    /// </summary>
    public SoldierSignature SoldierWithItemEquipped
    {
        get { return saleProvider.GetBestSoldierWithItemEquipped(saleSlot); }
    }

    public EquipmentItem EquippedItemOnBestSoldier
    {
        get { return saleProvider.GetEquippedItemOnBestSoldier(saleSlot); }
    }

    /// <summary>
    /// The price of the next item.
    /// </summary>
    public override Price Price
    {
        get { return saleProvider.GetPrice(saleSlot, 1); }
    }

    public Price PriceForAll
    {
        get { return saleProvider.GetPrice(saleSlot, ItemsLeft); }
    }

    public override bool CanAcquire()
    {
        return ItemsLeft > 0 && base.CanAcquire();
    }

    /// <summary>
    /// Chooses what the next Acquire buys: one item or all that are left.
    /// </summary>
    public void SetAcquiringType(EquipmentAcquiringFlow.EquipmentAcquiringType type)
    {
        acquiringType = type;
    }

    protected override ShopProductAcquiringFlow CreateAcquiringFlow()
    {
        var isAll = acquiringType == EquipmentAcquiringFlow.EquipmentAcquiringType.All;
        var count = isAll ? ItemsLeft : 1;
        var acquiringData = new EquipmentProductAcquiringData(acquiringType, EquipmentItem, count, isAll ? PriceForAll : Price);
        var acquiringFlow = new EquipmentAcquiringFlow(shopComponent, PriceCollector, equipmentInventory, acquiringData);
        acquiringFlow.AcquireSucceeded += () => saleSlot.SuppliedCount += count;
        return acquiringFlow;
    }

    private static string GetId(EquipmentSaleSlotData saleSlot)
    {
        AssertUtils.NotNull(saleSlot, "saleSlot");

        return string.Format("Equipment{0}{1}", saleSlot.EquipmentItemName, saleSlot.Rarity);
    }
}
