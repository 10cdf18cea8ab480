/*
 * Builds gold products from the in-app purchases that InAppPurchasesManager has loaded. Each
 * Update looks up every purchase in the shop configuration and keeps only those with gold content.
 * Each one is wrapped as a GoldOfferProduct until the player has accepted the gold offer, and as a
 * RegularGoldProduct after that. The list is rebuilt on player updates, purchase list updates and
 * after each finished acquisition, and a successful acquisition sets the player's gold offer flag.
 */
using System.Collections.Generic;

public sealed class GoldProductsManager : ShopProductsManager
{
    private readonly Player player;
    private readonly IShopComponent shopComponent;
    private readonly InAppPurchasesManager inAppPurchasesManager;
    /// <summary>
    /// Used to look up each purchase id's configuration, including its content type.
    /// </summary>
    private readonly GameConfigProvider cfg = new GameConfigProvider();
    private readonly List<ShopProduct> shopProducts = new List<ShopProduct>();

    public GoldProductsManager(InAppPurchasesManager inAppPurchasesManager, Player player, IShopComponent shopComponent)
    {
        this.inAppPurchasesManager = inAppPurchasesManager;
        this.player = player;
        this.shopComponent = shopComponent;

        player.Updated += Player_Updated;
        inAppPurchasesManager.PurchasesUpdated += InAppProductsManager_PurchasesUpdated;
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

    private void ClearProductsList()
    {
        shopProducts.Clear();
    }

    private void InitializeProducts()
    {
        ClearProductsList();

        var purchases = inAppPurchasesManager.GetPurchases();
        foreach (var purchase in purchases)
        {
            // InAppPurchasesManager keeps only ids for which IsPurchaseExists is true, so each
            // lookup here finds an entry.
            var inAppPurchaseData = cfg.ShopConfiguration.GetPurchase(purchase.Id);
            if (inAppPurchaseData.ContentType == Dranera.Troopers.Common.InAppPurchaseContentType.Gold)
            {
                // One player flag picks the kind for every gold product built in this rebuild.
                var shopProduct = player.OfferProgress.IsGoldOfferAccepted
                    ? CreateGoldProduct(purchase, inAppPurchaseData) 
                    : CreateGoldOfferProduct(purchase, inAppPurchaseData);
                shopProducts.Add(shopProduct);
                AddProductAcquiringEventHandlers(shopProduct);
            }
        }
    }

    private GoldProduct CreateGoldProduct(
        PurchaseRepresentationData purchaseRepresentationData, 
        Dranera.Troopers.Common.InAppPurchase inAppPurchaseData)
    {
        // AuthorizationController comes from the base class, which reads it from the game context.
        return new RegularGoldProduct(AuthorizationController, inAppPurchasesManager.PurchaseManager, shopComponent, player, purchaseRepresentationData, inAppPurchaseData);
    }

    private GoldProduct CreateGoldOfferProduct(
        PurchaseRepresentationData purchaseRepresentationData, 
        Dranera.Troopers.Common.InAppPurchase inAppPurchaseData)
    {
        return new GoldOfferProduct(AuthorizationController, inAppPurchasesManager.PurchaseManager, shopComponent, player, purchaseRepresentationData, inAppPurchaseData);
    }

    private void AddProductAcquiringEventHandlers(IProductAcquiring shopProductAcquiring)
    {
        shopProductAcquiring.AcquiringStarted += ShopProductAcquiring_AcquiringStarted;
        shopProductAcquiring.AcquireFinished += ShopProductAcquiring_AcquireFinished;
    }

    private void Player_Updated()
    {
        Update();
    }

    private void InAppProductsManager_PurchasesUpdated()
    {
        Update();
    }

    private void ShopProductAcquiring_AcquiringStarted(IProductAcquiring product)
    {
        OnProductAcquiringStarted();
    }

    private void ShopProductAcquiring_AcquireFinished(ProductAcquiringFinishedEventArgs e)
    {
        // Only a successful acquisition marks the offer accepted; after a failure, offer products
        // are built again.
        if (e.IsSucceeded && !player.OfferProgress.IsGoldOfferAccepted)
        {
            player.OfferProgress.IsGoldOfferAccepted = true;
        }

        OnProductAcquiringFinished(e);
        // Because the flag is set before this rebuild, the next list holds regular gold products
        // instead of offer ones.
        Update();
    }
}
