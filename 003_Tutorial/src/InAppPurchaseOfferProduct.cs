/*
 * Sells an offer through the platform store for real money. The constructor checks that every
 * dependency is not null and keeps it. The price is read from the store's representation data, and
 * each acquisition runs through an in-app purchase flow built from those dependencies.
 */
using Dranera.Troopers.Common;

/// <summary>
/// An offer bought in the store for real money: the store takes the payment and the server confirms
/// it.
/// </summary>
public sealed class InAppPurchaseOfferProduct : OfferProduct
{
    private readonly AuthorizationController authorizationController;
    private readonly IPurchaseManager purchaseManager;
    private readonly IShopComponent shopComponent;
    private readonly Player player;
    private readonly PurchaseRepresentationData purchaseRepresentationData;
    /// <summary>
    /// Used only for the USD value of the price.
    /// </summary>
    private readonly InAppPurchase inAppPurchaseData;

    public InAppPurchaseOfferProduct(Offer offer, AuthorizationController authorizationController, IPurchaseManager purchaseManager, IShopComponent shopComponent,
        Player player, PurchaseRepresentationData purchaseRepresentationData, InAppPurchase inAppPurchaseData, ShopProductNewArrivalMarker newArrivalMarker)
        : base(offer, newArrivalMarker)
    {
        AssertUtils.NotNull(authorizationController, "authorizationController");
        AssertUtils.NotNull(purchaseManager, "purchaseManager");
        AssertUtils.NotNull(shopComponent, "shopComponent");
        AssertUtils.NotNull(player, "player");
        // Representation data is required here because both Price and the acquiring flow read from
        // it.
        AssertUtils.NotNull(purchaseRepresentationData, "purchaseRepresentationData");
        AssertUtils.NotNull(inAppPurchaseData, "inAppPurchaseData");

        this.authorizationController = authorizationController;
        this.purchaseManager = purchaseManager;
        this.shopComponent = shopComponent;
        this.player = player;
        this.purchaseRepresentationData = purchaseRepresentationData;
        this.inAppPurchaseData = inAppPurchaseData;
    }

    /// <summary>
    /// Shows the store's formatted price text, and carries the configured USD amount converted to
    /// double.
    /// </summary>
    public override Price Price
    {
        get { return new PriceInRealCurrency(purchaseRepresentationData.FormatedPrice, (double)inAppPurchaseData.PriceUSD); }
    }

    protected override ShopProductAcquiringFlow CreateAcquiringFlow()
    {
        // Each call builds a new flow, and the store purchase is keyed by the store product id
        // from the representation data.
        return new InAppPurchaseAcquiringFlow(purchaseManager, shopComponent, authorizationController, player, purchaseRepresentationData.Id);
    }
}
