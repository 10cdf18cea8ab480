/*
 * Accepts an active offer: it sends the accept request, then charges the given price, grants the
 * reward configured for the offer and reports success. An inactive offer sends nothing and reports
 * failure.
 */
using Dranera.Troopers.Common;

public sealed class DraftCardOfferAcquiringFlow : ShopProductAcquiringFlow {
	private readonly IShopComponent shopComponent;
	private readonly IPriceCollector priceCollector;
	private readonly IApplicableRewardSource rewardSource;
	private readonly Offer offer;
	private readonly Price price;

	public DraftCardOfferAcquiringFlow(IShopComponent shopComponent, IPriceCollector priceCollector, IApplicableRewardSource rewardSource, Price price, Offer offer) {
		this.shopComponent = shopComponent;
		this.priceCollector = priceCollector;
		this.rewardSource = rewardSource;
		this.price = price;
		this.offer = offer;
	}

	public override void StartAcquiring() {
		if (offer.IsActive) {
			SendAcquireOfferReques();
			ProcessAcquireSucceeded();
		} else {
			OnAcquireFailed();
		}
	}

	private void SendAcquireOfferReques() {
		var operation = shopComponent.AcceptOffer(offer.Id);
		operation.Send();
	}

	/// <summary>
	/// The reward is resolved from the offer configuration first, so if that lookup throws, nothing
	/// has been paid; then the price is collected, the reward applied and success raised, in that
	/// order.
	/// </summary>
	private void ProcessAcquireSucceeded() {
		var reward = GetOfferContentsAsReward();
		priceCollector.PayPrice(price);
		rewardSource.ApplyReward(reward);
		OnAcquireSucceeded();
	}

	private OfferConfiguration GetOfferConfiguration() {
		var gameConfigProvider = new GameConfigProvider();
		return gameConfigProvider.OfferConfiguration;
	}
	
	private PlayerReward GetOfferContentsAsReward() {
		var offerConfiguration = GetOfferConfiguration();
		return offerConfiguration.GetReward(offer.ConfigurationId);
	}
}
