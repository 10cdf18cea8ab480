/*
 * Mirrors EquipmentSaleProgress into a list of EquipmentProduct entries. Update clears the list
 * and creates one product per equipment sale slot, each with a viewable new-arrival marker keyed
 * on that slot. It then subscribes to each product's acquiring events and raises ProductsUpdated.
 * Rebuilds happen on sale progress updates and after each finished acquisition.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common;

public sealed class EquipmentProductsManager : ShopProductsManager
{
    private readonly IShopComponent shopComponent;
    private readonly IInventoryAccess<EquipmentItem> equipmentInventory;
    private readonly EquipmentSaleProgress equipmentSaleProgress;

    private readonly List<ShopProduct> shopProducts = new List<ShopProduct>();

    public EquipmentProductsManager(
        EquipmentSaleProgress equipmentSaleProgress, 
        IShopComponent shopComponent, 
        IInventoryAccess<EquipmentItem> equipmentInventory)
    {
        this.equipmentSaleProgress = equipmentSaleProgress;
        this.shopComponent = shopComponent;
        this.equipmentInventory = equipmentInventory;

        // Progress changes trigger full rebuilds.
        equipmentSaleProgress.ProgressUpdated += EquipmentSaleProgress_ProgressUpdated;
    }

    public override void Update()
    {
        InitializeProducts();
        OnProductsUpdated();
    }

    public override IEnumerable<ShopProduct> GetProducts()
    {
        return shopProducts;
    }

    private void InitializeProducts()
    {
        ClearProductsList();
        var equipmentSaleSlots = equipmentSaleProgress.EquipmentSaleSlots;
        foreach (var equipmentSaleSlot in equipmentSaleSlots)
        {
            var shopProduct = CreateShopProduct(equipmentSaleSlot);
            // No null check is needed because CreateShopProduct always returns a new product.
            shopProducts.Add(shopProduct);
            AddProductAcquiringEventHandlers(shopProduct);
        }
    }

    private ShopProduct CreateShopProduct(EquipmentSaleSlotData equipmentSaleSlot)
    {
        // The marker identity is built from the sale slot itself.
        var newArrivalMarker = new ViewableNewArrivalMarker(new EquipmentNewArrivalIdentity(equipmentSaleSlot));
        // The sale provider and the equipment inventory are passed through to each product.
        return new EquipmentProduct(
            shopComponent, 
            equipmentSaleSlot, 
            equipmentSaleProgress.EquipmentSaleProvider, 
            equipmentInventory, newArrivalMarker);
    }

    private void ClearProductsList()
    {
        shopProducts.Clear();
    }

    private void AddProductAcquiringEventHandlers(IProductAcquiring shopProductAcquiring)
    {
        shopProductAcquiring.AcquiringStarted += ShopProductAcquiring_AcquiringStarted;
        shopProductAcquiring.AcquireFinished += ShopProductAcquiring_AcquireFinished;
    }

    private void ShopProductAcquiring_AcquiringStarted(IProductAcquiring product)
    {
        OnProductAcquiringStarted();
    }

    private void ShopProductAcquiring_AcquireFinished(ProductAcquiringFinishedEventArgs e)
    {
        // The result is forwarded before the rebuild, so listeners still see the old list during
        // the event.
        OnProductAcquiringFinished(e);
        Update();
    }

    private void EquipmentSaleProgress_ProgressUpdated()
    {
        Update();
    }
}
