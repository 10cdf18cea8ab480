/// <summary>
/// Marks a product as new until its identity is recorded as viewed in the shared persistent
/// storage. Subclasses can override IsNeededState to control both newness and the recording of
/// views; by default the state always applies.
/// </summary>
public class ViewableNewArrivalMarker : ShopProductNewArrivalMarker
{
	private readonly ShopNewArrivalIdentity shopNewArrivalIdentity;

	public ViewableNewArrivalMarker(ShopNewArrivalIdentity shopNewArrivalIdentity)
	{
		this.shopNewArrivalIdentity = shopNewArrivalIdentity;
	}

	public override bool IsNew
	{
		get { return this.IsNeededState && !this.IsViewedByPlayer; }
	}

	protected virtual bool IsNeededState
	{
		get { return true; }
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
		if (!this.IsNeededState)
		{
			return;
		}

		this.Storage.SetViewed(this.shopNewArrivalIdentity);
	}
}
