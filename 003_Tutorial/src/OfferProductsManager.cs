/*
 * Builds the shop's offer products from the player's active, not yet accepted offers and the
 * loaded in-app purchases. Each Update first pairs purchases with offers by offer configuration
 * id. A pairing whose purchase has Offer content becomes an InAppPurchaseOfferProduct and is
 * removed from the remaining offers. Each remaining offer that has a configured price becomes a
 * DraftCardOfferProduct when the configuration asks for a draft card look, and a
 * PremiumOfferProduct otherwise. Every product gets a new-arrival marker keyed on the offer id,
 * and the list is rebuilt on offer updates, purchase list updates and after each finished
 * acquisition.
 */
using System.Collections.Generic;
using System.Linq;

public class OfferProductsManager : ShopProductsManager
{
    private readonly Player player;
    private readonly IShopComponent shopComponent;
    private readonly OfferProgress offerProgress;
    private readonly InAppPurchasesManager inAppPurchasesManager;

    private readonly List<ShopProduct> shopProducts = new List<ShopProduct>();
    private readonly GameConfigProvider cfg = new GameConfigProvider();
    
    public OfferProductsManager(OfferProgress offerProgress, InAppPurchasesManager inAppPurchasesManager, Player player, IShopComponent shopComponent)
    {
        this.offerProgress = offerProgress;
        this.shopComponent = shopComponent;
        this.inAppPurchasesManager = inAppPurchasesManager;
        this.player = player;

        offerProgress.Updated += OfferProgress_Updated;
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

        // copy list of active offers and not accepted offers
        var offers = offerProgress.Offers.Where(o => o.IsActive && !o.IsAccepted).ToList();

        foreach (var purchase in purchases)
        {
            var inAppPurchaseData = cfg.ShopConfiguration.GetPurchase(purchase.Id);

            // If several remaining offers share a configuration id, only the first is paired with
            // this purchase; the rest stay for the second pass.
            var offer = offers.FirstOrDefault(o => o.ConfigurationId == inAppPurchaseData.OfferConfigurationId);

            // A purchase that matches no remaining offer is ignored. A match whose content type is
            // not Offer leaves the offer in the list for the second pass.
            if (offer != null)
            {
                if (inAppPurchaseData.ContentType == Dranera.Troopers.Common.InAppPurchaseContentType.Offer)
                {
                    var shopProduct = CreateOfferInAppPurchaseProduct(offer, purchase, inAppPurchaseData);
                    shopProducts.Add(shopProduct);
                    AddProductAcquiringEventHandlers(shopProduct);

                    // this offer is used as in app purchase offer, do not add it as premium offer
                    offers.Remove(offer);
                }
            }
        }

        foreach (var offer in offers)
        {
            // An offer without a configured price (null) produces no product.
            var price = cfg.OfferConfiguration.GetPrice(offer.ConfigurationId);

            if (price != null)
            {
                // The draft card look takes precedence; the continue skips the premium block.
                if (cfg.OfferConfiguration.ShouldOfferLookLikeDraftCard(offer.ConfigurationId))
                {
                    var shopProduct = CreateDraftCardOfferProduct(offer);
                    shopProducts.Add(shopProduct);
                    AddProductAcquiringEventHandlers(shopProduct);
                    continue;
                }

                {
                    // Priced offers that are not styled as draft cards become premium offer
                    // products.
                    var shopProduct = CreatePremiumOfferProduct(offer);
                    shopProducts.Add(shopProduct);
                    AddProductAcquiringEventHandlers(shopProduct);
                    continue;
                }
            }
        }
    }

    private InAppPurchaseOfferProduct CreateOfferInAppPurchaseProduct(
        Offer offer, PurchaseRepresentationData purchaseRepresentationData, Dranera.Troopers.Common.InAppPurchase inAppPurchaseData)
    {
        var newArrivalIdentity = new OfferNewArrivalIdentity(offer.Id);
        var newArrivalMarker = new ViewableNewArrivalMarker(newArrivalIdentity);
        return new InAppPurchaseOfferProduct(offer, AuthorizationController, inAppPurchasesManager.PurchaseManager, shopComponent, player, purchaseRepresentationData, inAppPurchaseData, newArrivalMarker);
    }

    private PremiumOfferProduct CreatePremiumOfferProduct(Offer offer)
    {
        var newArrivalIdentity = new OfferNewArrivalIdentity(offer.Id);
        var newArrivalMarker = new ViewableNewArrivalMarker(newArrivalIdentity);
        return new PremiumOfferProduct(offer, shopComponent, newArrivalMarker);
    }

    private DraftCardOfferProduct CreateDraftCardOfferProduct(Offer offer)
    {
        var newArrivalIdentity = new OfferNewArrivalIdentity(offer.Id);
        var newArrivalMarker = new ViewableNewArrivalMarker(newArrivalIdentity);
        return new DraftCardOfferProduct(offer, shopComponent, newArrivalMarker);
    }

    private void AddProductAcquiringEventHandlers(IProductAcquiring shopProductAcquiring)
    {
        shopProductAcquiring.AcquiringStarted += ShopProductAcquiring_AcquiringStarted;
        shopProductAcquiring.AcquireFinished += ShopProductAcquiring_AcquireFinished;
    }

    private void OfferProgress_Updated()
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
        // The rebuild reads the offers again, so an offer that is no longer active or is now
        // accepted drops out of the list.
        OnProductAcquiringFinished(e);
        Update();
    }
}
