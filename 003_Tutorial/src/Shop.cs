/*
 * Front for the shop: it merges the products of several product managers, exposes in-app purchase
 * state from one in-app manager, and creates black-market products for cash and consumable
 * refills. The constructor subscribes to every manager's events, and the shop re-raises them as
 * its own events, so listeners attach in one place. Restore results from the in-app manager become
 * a finished event carrying a success flag. The resources, price collector and player state it
 * uses come from the global game context at the moment of each call.
 */
using System;
using System.Collections.Generic;
using Dranera.Troopers.Common;

public sealed class Shop {
	private readonly InAppPurchasesManager inAppProductsManager;
	private readonly List<ShopProductsManager> productsManagers;
	private readonly IShopComponent shopComponent;

	public Shop(InAppPurchasesManager inAppProductsManager, 
	            IList<ShopProductsManager> nonInAppProductsManagers, 
	            IShopComponent shopComponent) {
		this.shopComponent = shopComponent;
		this.inAppProductsManager = inAppProductsManager;
		SubscribeToInAppProductsManagerEvents(inAppProductsManager);
		// The managers are copied into a new list, so later changes to the caller's list neither
		// add products nor subscribe new managers.
		this.productsManagers = new List<ShopProductsManager>(nonInAppProductsManagers);
		SubscribeToProductsManagersEvents(this.productsManagers);
	}

	public event Action ProductAcquiringStarted;
	public event Action<ProductAcquiringFinishedEventArgs> ProductAcquiringFinished;
	public event Action ProductsListUpdated;
	public event Action NewArrivalsUpdated;
	public event Action<RestorePurchasesFinishedEventArgs> RestorePurchasesFinished;

	public bool HasPurchases { 
		get {
			return inAppProductsManager.PurchasesCount > 0; 
		}
	}
	
	public bool ArePurchasesInitialized { 
		get {
			return inAppProductsManager.ArePurchasesInitialized; 
		}
	}

	/// <summary>
	/// Counts over all products of all managers and rebuilds the merged list on every read.
	/// </summary>
	public int NewArrivalsCount {
		get {
			var amount = 0;
			foreach (var shopProduct in GetShopProducts()) {
				if (shopProduct.IsNewArrival) {
					amount++;
				}
			}
			return amount;
		}
	}
	
	public bool WasGoldPurchased {
		get {
			var player = GameContext.Game.Player;
			var accountInfo = player.AccountInfo;
			// True only when the account has any purchase and the gold offer was accepted.
			return accountInfo.HasPurchases && player.OfferProgress.IsGoldOfferAccepted;
		}
	}

	public void RestorePurchases() {
		inAppProductsManager.RestorePurchases();
	}

	public void LoadPurchasesList() {
		inAppProductsManager.Update();
	}

	public BlackMarketProduct GetCashAcquiringProduct(int amount) {
		var playerResources = GameContext.Game.Player.Resources;
		// The player object serves as the price collector, so the product checks and pays prices
		// against the player.
		var priceCollector = GameContext.Game.Player;
		return new AddCashProduct(shopComponent, playerResources, priceCollector, amount);
	}

	public BlackMarketProduct GetRefillConsumableAcquiringProduct(IConsumableRefilling consumableRefilling, ConsumableItemName consumableItemName) {
		var playerResources = GameContext.Game.Player.Resources;
		var priceCollector = GameContext.Game.Player;
		return new ConsumableProduct(shopComponent, consumableRefilling, playerResources, priceCollector, consumableItemName);
	}
	
	public IList<ShopProduct> GetShopProducts(ShopSection section) {
		return GetShopProducts(product => ShopUtils.IsInSection(product.Contents, section));
	}

	/// <summary>
	/// Builds a fresh list on every call, in manager order. A null match returns every product;
	/// otherwise only the products it accepts are returned.
	/// </summary>
	public IList<ShopProduct> GetShopProducts(Predicate<ShopProduct> match = null) {
		var products = new List<ShopProduct>();
		foreach (var shopProductsManager in productsManagers) {
			products.AddRange(shopProductsManager.GetProducts());
		}
		return match == null ? products : products.FindAll(match);
	}

	public void ResetNewArrivals(ShopSection section) {
		// Only new arrivals in the section are marked viewed. NewArrivalsUpdated is raised once,
		// and only when at least one product was marked.
		var section_products = GetShopProducts(product => ShopUtils.IsInSection(product.Contents, section) && product.IsNewArrival);
		if (section_products.Count > 0) {
			foreach(var products in section_products) {
				products.MarkViewed();
			}
			OnNewArrivalsUpdated();
		}
	}

	private void ProductsManager_ProductAcquiringStarted() {
		OnProductAcquiringStarted();
	}

	private void ProductsManager_AcquiringFinished(ProductAcquiringFinishedEventArgs e) {
		OnProductAcquiringFinished(e);
	}

	private void ProductsManager_ProductsUpdated() {
		OnProductsListUpdated();
	}

	private void InAppProductsManager_RestoreTransactionsFailed() {
		var eventArgs = new RestorePurchasesFinishedEventArgs(isSucceded: false);
		OnRestorePurchasesFinished(eventArgs);
	}

	private void InAppProductsManager_RestoreTransactionsSucceeded() {
		var eventArgs = new RestorePurchasesFinishedEventArgs(isSucceded: true);
		OnRestorePurchasesFinished(eventArgs);
	}

	#region Subscriptions
	/// <summary>
	/// Restore results arrive only through these two events, because RestorePurchases itself
	/// returns nothing.
	/// </summary>
	private void SubscribeToInAppProductsManagerEvents(InAppPurchasesManager manager) {
		manager.RestoreTransactionsSucceeded += InAppProductsManager_RestoreTransactionsSucceeded;
		manager.RestoreTransactionsFailed += InAppProductsManager_RestoreTransactionsFailed;
	}

	private void SubscribeToProductsManagersEvents(IEnumerable<ShopProductsManager> managers) {
		foreach (var productsManager in managers) {
			productsManager.ProductAcquiringStarted += ProductsManager_ProductAcquiringStarted;
			productsManager.ProductAcquiringFinished += ProductsManager_AcquiringFinished;
			productsManager.ProductsUpdated += ProductsManager_ProductsUpdated;
		}
	}
	#endregion
	
	#region Events Handling
	/// <summary>
	/// Each raiser checks for subscribers first, so an event with no listeners is simply skipped.
	/// </summary>
	private void OnProductAcquiringStarted() {
		if (ProductAcquiringStarted != null) {
			ProductAcquiringStarted();
		}
	}

	private void OnProductAcquiringFinished(ProductAcquiringFinishedEventArgs e) {
		if (ProductAcquiringFinished != null) {
			ProductAcquiringFinished(e);
		}
	}

	private void OnProductsListUpdated() {
		if (ProductsListUpdated != null) {
			ProductsListUpdated();
		}
	}

	private void OnNewArrivalsUpdated() {
		if (NewArrivalsUpdated != null) {
			NewArrivalsUpdated();
		}
	}

	private void OnRestorePurchasesFinished(RestorePurchasesFinishedEventArgs e) {
		if (RestorePurchasesFinished != null) {
			RestorePurchasesFinished(e);
		}
	}
	#endregion
}
