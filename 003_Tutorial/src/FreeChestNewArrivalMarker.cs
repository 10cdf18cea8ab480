/// <summary>
/// Reports a free chest product as new exactly while its sale slot has a free chest available;
/// viewing it changes nothing.
/// </summary>
public class FreeChestNewArrivalMarker : ShopProductNewArrivalMarker
{
	readonly FreeChestSaleSlot limitedFreeChestSaleSlot;

	public FreeChestNewArrivalMarker(ShopNewArrivalIdentity shopNewArrivalIdentity, FreeChestSaleSlot limitedFreeChestSaleSlot)
	{
		this.limitedFreeChestSaleSlot = limitedFreeChestSaleSlot;
	}

	public override bool IsNew
	{
		get { return this.limitedFreeChestSaleSlot.IsFreeAvailable; }
	}
}
