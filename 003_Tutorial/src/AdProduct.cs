/*
 * A shop product paid for by watching a rewarded video instead of with currency. Its timer, reward
 * name and availability all come from the AdRewardProvider it is given. When acquisition starts,
 * the provider, the advertisement component and the video collection are handed to an
 * AdvertisementProductAcquiringFlow.
 */
using Dranera.Troopers.Common;

public class AdProduct : ShopProduct
{
    private readonly IAdvertisementComponent advertisementComponent;
    private readonly RewardedVideoCollection rewardedVideoCollection;

    public AdProduct(IAdvertisementComponent advertisementComponent, ShopProductContents productContents, AdRewardProvider adRewardProvider, RewardedVideoCollection rewardedVideoCollection,
        ShopProductNewArrivalMarker newArrivalMarker)
        : base(string.Empty, productContents, newArrivalMarker)
    {
        // The provider is kept for subclasses, which may cast it back to a more specific provider
        // type.
        this.AdRewardProvider = adRewardProvider;
        this.advertisementComponent = advertisementComponent;
        this.rewardedVideoCollection = rewardedVideoCollection;
    }

    public ITimer Timer
    {
        get
        {
            return this.AdRewardProvider.Timer;
        }
    }

    public AdRewardName AdRewardName
    {
        get
        {
            return this.AdRewardProvider.AdRewardName;
        }
    }

    public override Price Price
    {
        // The price is a fixed zero-gold value, built fresh on each read.
        get { return new Price(PriceType.Gold, 0); }
    }

    protected AdRewardProvider AdRewardProvider { get; private set; }

    public override bool CanAcquire()
    {
        // Acquirable only when the base checks pass and the provider can currently apply its
        // reward; if the base check fails, the provider is not asked.
        return base.CanAcquire() && this.AdRewardProvider.CanApply();
    }

    protected override ShopProductAcquiringFlow CreateAcquiringFlow()
    {
        return new AdvertisementProductAcquiringFlow(advertisementComponent, this.AdRewardProvider, rewardedVideoCollection);
    }
}
