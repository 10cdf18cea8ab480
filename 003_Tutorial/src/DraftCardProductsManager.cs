/*
 * Keeps the shop's draft card product list in step with DraftCardSaleProgress. Each Update clears
 * the list, builds one product per sale slot, subscribes this manager to each product's acquiring
 * events and then raises ProductsUpdated. A rebuild runs when the sale progress reports an update
 * and after every finished acquisition, so listeners see the slots as they stand after a purchase.
 * Free slots become FreeDraftCardProduct with a marker tied to the card name; paid slots become
 * UnlimitedPaidDraftCardProduct.
 */
using System;
using System.Collections.Generic;
using Dranera.Troopers.Common;

public sealed class DraftCardProductsManager : ShopProductsManager
{
    private readonly DraftCardSaleProgress draftCardSaleProgress;
    private readonly IShopComponent shopComponent;
    /// <summary>
    /// GetProducts hands out this same list object, so its contents change in place on every
    /// rebuild.
    /// </summary>
    private readonly List<ShopProduct> shopProducts = new List<ShopProduct>();

    public DraftCardProductsManager(DraftCardSaleProgress draftCardSaleProgress, IShopComponent shopComponent)
    {
        this.shopComponent = shopComponent;
        this.draftCardSaleProgress = draftCardSaleProgress;

        // Any sale progress change triggers a full rebuild of the product list.
        draftCardSaleProgress.Updated += DraftCardSaleProgress_Updated;
    }

    public override IEnumerable<ShopProduct> GetProducts()
    {
        // The list stays empty until the first Update or sale progress update.
        return shopProducts;
    }

    public override void Update()
    {
        InitializeProducts();
        OnProductsUpdated();
    }

    private void DraftCardSaleProgress_Updated()
    {
        Update();
    }

    /* Product Acquiring */

    private void ShopProductAcquiring_AcquireFinished(ProductAcquiringFinishedEventArgs e)
    {
        // The result is forwarded before the rebuild, so listeners get it while the list still
        // holds the acquired product.
        OnProductAcquiringFinished(e);

        Update();
    }

    private void ShopProductAcquiring_AcquiringStarted(IProductAcquiring product)
    {
        OnProductAcquiringStarted();
    }

    /* Product Acquiring */

    private void AddProductAcquiringEventHandlers(IProductAcquiring shopProductAcquiring)
    {
        // Every product added to the list gets both handlers, so each acquisition is relayed
        // through this manager's events.
        shopProductAcquiring.AcquiringStarted += ShopProductAcquiring_AcquiringStarted;
        shopProductAcquiring.AcquireFinished += ShopProductAcquiring_AcquireFinished;
    }

    private void ClearProductsList()
    {
        shopProducts.Clear();
    }

    private ShopProduct CreateFreeDraftCardProduct(FreeDraftCardSaleSlot freeDraftCardSaleSlot)
    {
        // The new-arrival identity is keyed on the card name.
        var newArrivalIdentity = new DraftCardNewArrivalIdentity(freeDraftCardSaleSlot.CardName);
        var newArrivalMarker = new FreeDraftCardNewArrivalMarker(newArrivalIdentity, freeDraftCardSaleSlot);
        return new FreeDraftCardProduct(shopComponent, freeDraftCardSaleSlot, newArrivalMarker);
    }

    private ShopProduct CreatePaidDraftCardProduct(DraftCardSaleSlot draftCardSaleSlot)
    {
        var newArrivalMarker = new ShopProductAlwaysNotNewMarker();

        ShopProduct shopProduct = null;

        // Only coin, gold, food and draft card part prices make a product; any other price type is
        // logged and yields null.
        switch (draftCardSaleSlot.CardPrice.Type)
        {
            case PriceType.Coin:
            case PriceType.Gold:
            case PriceType.Food:
            case PriceType.DraftCardPart:
                shopProduct = new UnlimitedPaidDraftCardProduct(shopComponent, draftCardSaleSlot, newArrivalMarker);
                break;
            default:
                Logger.LogError(String.Format("Product creation for DraftCardPriceType {0} is not implemented.", draftCardSaleSlot.CardPrice.Type), "UNGROUPED");
                break;
        }

        return shopProduct;
    }

    private ShopProduct CreateShopProduct(DraftCardSaleSlot draftCardSaleSlot)
    {
        // Free slots go to their own factory. All other slots take the paid path, which can return
        // null.
        if (draftCardSaleSlot is FreeDraftCardSaleSlot)
        {
            return CreateFreeDraftCardProduct((FreeDraftCardSaleSlot)draftCardSaleSlot);
        }

        return CreatePaidDraftCardProduct(draftCardSaleSlot);
    }

    private void InitializeProducts()
    {
        // Clearing first keeps products from earlier rebuilds from piling up.
        ClearProductsList();
        FillProductsList(draftCardSaleProgress.SaleSlots);
    }

    private void FillProductsList(IEnumerable<DraftCardSaleSlot> saleSlots)
    {
        foreach (var saleSlot in saleSlots)
        {
            var draftCardProduct = CreateShopProduct(saleSlot);
            // A null from CreatePaidDraftCardProduct is skipped.
            if (draftCardProduct == null)
            {
                continue;
            }
            shopProducts.Add(draftCardProduct);
            AddProductAcquiringEventHandlers(draftCardProduct);
        }
    }
}
