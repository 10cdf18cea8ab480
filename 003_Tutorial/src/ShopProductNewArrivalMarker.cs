/// <summary>
/// Base marker deciding whether a product shows as new; SetViewed does nothing unless overridden.
/// </summary>
public abstract class ShopProductNewArrivalMarker
{
	protected ShopProductNewArrivalMarker()
	{
	}

	public abstract bool IsNew { get; }

	public virtual void SetViewed()
	{
	}
}
