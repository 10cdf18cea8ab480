/*
 * Builds the shop's advertisement products from the ad reward providers and rebuilds them whenever
 * reward progress changes or an acquisition finishes. Update first detaches this manager from each
 * old product's acquiring events and clears the list. It then creates one product per provider,
 * subscribes to that product's events, and raises the products-updated notification. Acquiring
 * events from products are passed to the base class. Only chest reward providers are supported,
 * and any other provider type throws.
 */
using System;
using System.Collections.Generic;
using Dranera.Troopers.Communication.Api;

public class AdvertisementProductsManager : ShopProductsManager
{
	private readonly RewardedVideoCollection rewardedVideoCollection;
	private readonly AdRewardsProgress adRewardProgress;
	private readonly IAdvertisementComponent advertisementComponent;
	private readonly List<ShopProduct> shopProducts = new List<ShopProduct>();

	public AdvertisementProductsManager(AdRewardsProgress adRewardProgress, RewardedVideoCollection rewardedVideoCollection, IAdvertisementComponent advertisementComponent)
	{
		this.rewardedVideoCollection = rewardedVideoCollection;
		this.adRewardProgress = adRewardProgress;
		this.advertisementComponent = advertisementComponent;

		// Subscribing here means every change in reward progress rebuilds the product list through
		// Update.
		adRewardProgress.Updated += this.AdRewardProgress_Updated;
	}

	public override IEnumerable<ShopProduct> GetProducts()
	{
		// Returns the same list instance that Update clears and refills, so callers enumerating it
		// see each rebuild.
		return shopProducts;
	}

	public override void Update()
	{
		this.InitializeProducts();
		this.OnProductsUpdated();
	}

	private void InitializeProducts()
	{
		this.ClearProductsList();
		IEnumerable<AdRewardProvider> adRewardProviders = this.adRewardProgress.AdRewardProviders;
		foreach (AdRewardProvider adRewardProvider in adRewardProviders)
		{
			AdProduct shopProduct = this.CreateShopProduct(adRewardProvider);
			this.shopProducts.Add(shopProduct);
			this.AddProductAcquiringEventHandlers(shopProduct);
		}
	}

	private AdProduct CreateShopProduct(AdRewardProvider adRewardProvider)
	{
		if (adRewardProvider is ChestAdRewardProvider)
		{
			return new ChestAdProduct(this.advertisementComponent, (ChestAdRewardProvider)adRewardProvider, this.rewardedVideoCollection, new ShopProductAlwaysNotNewMarker());
		}
		// Thrown for any provider that is not a chest provider. It leaves the products built so
		// far in the list, and the products-updated notification is not raised.
		throw new InvalidOperationException(string.Format("Cant create ad product for ad reward type of {0}", adRewardProvider.GetType().ToString()));
	}

	private void ClearProductsList()
	{
		// Handlers are removed before the list is cleared so discarded products no longer call
		// back into this manager.
		foreach (ShopProduct product in shopProducts)
		{
			this.RemoveProductAcquiringEventHandlers(product);
		}
		this.shopProducts.Clear();
	}

	private void AddProductAcquiringEventHandlers(IProductAcquiring shopProductAcquiring)
	{
		shopProductAcquiring.AcquiringStarted += this.ShopProductAcquiring_AcquiringStarted;
		shopProductAcquiring.AcquireFinished += this.ShopProductAcquiring_AcquireFinished;
	}

	private void RemoveProductAcquiringEventHandlers(IProductAcquiring shopProductAcquiring)
	{
		shopProductAcquiring.AcquiringStarted -= this.ShopProductAcquiring_AcquiringStarted;
		shopProductAcquiring.AcquireFinished -= this.ShopProductAcquiring_AcquireFinished;
	}

	private void AdRewardProgress_Updated()
	{
		Update();
	}

	private void ShopProductAcquiring_AcquiringStarted(IProductAcquiring product)
	{
		this.OnProductAcquiringStarted();
	}

	private void ShopProductAcquiring_AcquireFinished(ProductAcquiringFinishedEventArgs e)
	{
		this.OnProductAcquiringFinished(e);
		// Rebuilds the list after every finished acquisition, in addition to the rebuild on
		// progress updates.
		this.Update();
	}
}
