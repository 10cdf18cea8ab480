/// <summary>
/// Marker for products that never show as new; viewing them does nothing.
/// </summary>
public sealed class ShopProductAlwaysNotNewMarker : ShopProductNewArrivalMarker
{
	public ShopProductAlwaysNotNewMarker()
	{
	}

	public override bool IsNew
	{
		get { return false; }
	}	
}
