/// <summary>
/// Reports a free draft card product as new exactly while its sale slot has a free card available;
/// viewing it changes nothing.
/// </summary>
public class FreeDraftCardNewArrivalMarker : ShopProductNewArrivalMarker
{
	readonly FreeDraftCardSaleSlot freeDraftCardSaleSlot;

	public FreeDraftCardNewArrivalMarker(ShopNewArrivalIdentity shopNewArrivalIdentity, FreeDraftCardSaleSlot freeDraftCardSaleSlot)
	{
		this.freeDraftCardSaleSlot = freeDraftCardSaleSlot;
	}

	public override bool IsNew
	{
		get { return this.freeDraftCardSaleSlot.IsFreeAvailable; }
	}
}
