/// <summary>
/// Marks a product as new while a subclass reports it new in the shop and the player has not yet
/// viewed its identity in the shared persistent storage. SetViewed records the identity only while
/// the product is new in the shop.
/// </summary>
public abstract class DeviceCachedNewArrivalMarker : ShopProductNewArrivalMarker
{
	private ShopNewArrivalIdentity shopNewArrivalIdentity;
	
	protected DeviceCachedNewArrivalMarker(ShopNewArrivalIdentity shopNewArrivalIdentity)
	{
		this.shopNewArrivalIdentity = shopNewArrivalIdentity;
	}

	protected abstract bool IsNewInShop { get; }

	public override bool IsNew
	{
		get { return this.IsNewInShop && !this.IsViewedByPlayer; }
	}

	private bool IsViewedByPlayer
	{
		get { return this.Storage.IsViewed(this.shopNewArrivalIdentity); }
	}

	private ViewedShopProductsStorage Storage
	{
		get { return LazyPersistentSingleton<ViewedShopProductsStorage>.Instance; }
	}

	public override void SetViewed()
	{
		if (!this.IsNewInShop)
		{
			return;
		}

		this.Storage.SetViewed(this.shopNewArrivalIdentity);
	}
}
