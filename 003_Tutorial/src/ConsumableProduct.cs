/*
 * A black-market product that refills one named consumable for gold; the refilling service both
 * prices the refill and is passed on to the flow that carries it out.
 */
using Dranera.Troopers.Common;

public sealed class ConsumableProduct : BlackMarketProduct {
	private readonly IShopComponent shopComponent;
	private readonly ConsumableItemName consumableName;
	private readonly IConsumableRefilling consumableRefilling;

	public ConsumableProduct(IShopComponent shopComponent, IConsumableRefilling consumableRefilling, 
	                         PlayerResources resources, IPriceCollector priceCollector, 
	                         ConsumableItemName consumableName) : base(resources, priceCollector) {
		this.shopComponent = shopComponent;
		this.consumableName = consumableName;
		this.consumableRefilling = consumableRefilling;
	}

	public override Price Price {
		get {
			return GetPrice();
		}
	}

	protected override ShopProductAcquiringFlow CreateAcquiringFlow() {
		return new ConsumableProductAcquiringFlow(shopComponent, PriceCollector, consumableRefilling, consumableName);
	}

	/// <summary>
	/// The refilling service is asked anew on every Price read, so the result follows whatever it
	/// reports for this consumable at that moment.
	/// </summary>
	private Price GetPrice() {
		var priceInGold = consumableRefilling.GetRefillPriceGold(consumableName);
		return new Price(PriceType.Gold, priceInGold);
	}
}
