/*
 * Accepts an active offer by sending the accept request, then collects the given price and reports
 * success; it grants no reward locally. An inactive offer sends nothing and reports failure.
 */
using Dranera.Troopers.Common;

public class PremiumOfferAcquiringFlow : ShopProductAcquiringFlow {
	private readonly IShopComponent shopComponent;
	private readonly IPriceCollector priceCollector;
	private readonly Offer offer;
	private readonly Price price;

	public PremiumOfferAcquiringFlow(IShopComponent shopComponent, IPriceCollector priceCollector, Price price, Offer offer) {
		this.shopComponent = shopComponent;
		this.priceCollector = priceCollector;
		this.price = price;
		this.offer = offer;
	}

	public override void StartAcquiring() {
		if (offer.IsActive) {
			var operation = shopComponent.AcceptOffer(offer.Id);
			operation.Send();
			ProcessAcquireSucceeded();
		} else {
			OnAcquireFailed();
		}
	}

	private void ProcessAcquireSucceeded() {
		priceCollector.PayPrice(price);
		OnAcquireSucceeded();
	}
}
