using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;

/// <summary>
/// An offer that looks like a draft card: the card is the first one in the offer's reward. It is
/// bought once, at its configured price, and its flow applies the reward itself.
/// </summary>
public sealed class DraftCardOfferProduct : OfferProduct, IDraftCardProduct
{
    private readonly IShopComponent shopComponent;

    public DraftCardOfferProduct(Offer offer, IShopComponent shopComponent, ShopProductNewArrivalMarker newArrivalMarker)
        : base(offer, newArrivalMarker)
    {
        AssertUtils.NotNull(shopComponent, "shopComponent");

        this.shopComponent = shopComponent;
    }

    public DraftCardName DraftCardName
    {
        get
        {
            var reward = OfferConfiguration.GetReward(OffetConfigurationId);
            return reward.InventoryItems.Select(stack => stack.ItemIdentity).OfType<DraftCardIdentity>().First().Name;
        }
    }

    /// <summary>
    /// Applied by the offer's flow as it succeeds: whoever shows the purchase (PopupBuyOffer) only shows it.
    /// </summary>
    public override ApplicableReward OfferReward
    {
        get { return ApplicableReward.Applied(OfferConfiguration.GetReward(OffetConfigurationId)); }
    }

    public override Price Price
    {
        get { return OfferConfiguration.GetPrice(OffetConfigurationId); }
    }

    public Dictionary<int, Price> GetPriceOptions()
    {
        return new Dictionary<int, Price> { { 1, Price } };
    }

    /// <summary>
    /// The offer is bought once: count must be 1.
    /// </summary>
    public void Acquire(int count)
    {
        AssertUtils.IsValidArg(count == 1, "count", "A draft card offer is bought once.");

        Acquire();
    }

    protected override ShopProductAcquiringFlow CreateAcquiringFlow()
    {
        return new DraftCardOfferAcquiringFlow(shopComponent, PriceCollector, Player, Price, Offer);
    }
}
