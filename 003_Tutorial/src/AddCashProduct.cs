/*
 * A black-market product that buys the given amount of cash with gold; it prices itself from the
 * shop configuration and hands the purchase to its own acquiring flow.
 */
using Dranera.Troopers.Common;

public sealed class AddCashProduct : BlackMarketProduct {
	private readonly IShopComponent shopComponent;
	private readonly int cashAmount;

	public AddCashProduct(IShopComponent shopComponent, PlayerResources resources, IPriceCollector priceCollector, int cashAmount) 
		: base(resources, priceCollector) {
		this.shopComponent = shopComponent;
		this.cashAmount = cashAmount;
	}

	public override Price Price {
		get {
			return GetPrice();
		}
	}

	protected override ShopProductAcquiringFlow CreateAcquiringFlow() {
		return new AddCashProductAcquiringFlow(shopComponent, Resources, PriceCollector, cashAmount);
	}

	/// <summary>
	/// Builds a new config provider and looks up the gold cost on every Price read, so nothing is
	/// cached between reads.
	/// </summary>
	private Price GetPrice() {
		var gameConfigProvider = new GameConfigProvider();
		var cashPriceInGold = gameConfigProvider.ShopConfiguration.GetCashPriceInGold(cashAmount);
		return new Price(PriceType.Gold, cashPriceInGold);
	}
}
