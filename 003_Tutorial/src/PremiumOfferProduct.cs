/*
 * Sells an offer for in-game currencies: each read of Price looks the price up in the offer
 * configuration, and CreateAcquiringFlow passes that price to a new PremiumOfferAcquiringFlow
 * together with the shop component, the price collector and the offer.
 */
using Dranera.Troopers.Common;

/// <summary>
/// An offer bought with the game's currencies at its configured price.
/// </summary>
public sealed class PremiumOfferProduct : OfferProduct
{
    private readonly IShopComponent shopComponent;

    public PremiumOfferProduct(Offer offer, IShopComponent shopComponent, ShopProductNewArrivalMarker newArrivalMarker)
        : base(offer, newArrivalMarker)
    {
        AssertUtils.NotNull(shopComponent, "shopComponent");

        this.shopComponent = shopComponent;
    }

    public override Price Price
    {
        get { return OfferConfiguration.GetPrice(OffetConfigurationId); }
    }

    protected override ShopProductAcquiringFlow CreateAcquiringFlow()
    {
        return new PremiumOfferAcquiringFlow(shopComponent, PriceCollector, Price, Offer);
    }
}
