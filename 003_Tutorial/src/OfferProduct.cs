using Dranera.Troopers.Common;

/// <summary>
/// A timed offer of the player's. Its reward is applied by whoever shows the purchase, once the
/// purchase has succeeded, unless its flow applies it.
/// </summary>
public abstract class OfferProduct : ShopProduct
{
    private readonly GameConfigProvider gameConfigProvider = new GameConfigProvider();

    protected OfferProduct(Offer offer, ShopProductNewArrivalMarker newArrivalMarker)
        : base(GetId(offer), ShopProductContents.Offer, newArrivalMarker)
    {
        Offer = offer;
    }

    public Offer Offer { get; private set; }

    public string OffetConfigurationId
    {
        get { return Offer.ConfigurationId; }
    }

    /// <summary>
    /// The time until the offer expires.
    /// </summary>
    public ITimer Timer
    {
        get { return Offer; }
    }

    public virtual ApplicableReward OfferReward
    {
        get { return new ApplicableReward(OfferConfiguration.GetReward(OffetConfigurationId), Player); }
    }

    protected OfferConfiguration OfferConfiguration
    {
        get { return gameConfigProvider.OfferConfiguration; }
    }

    public override bool CanAcquire()
    {
        return Offer.IsActive && base.CanAcquire();
    }

    private static string GetId(Offer offer)
    {
        AssertUtils.NotNull(offer, "offer");

        return offer.ConfigurationId;
    }
}
