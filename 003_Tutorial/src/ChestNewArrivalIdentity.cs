/*
 * Identifies a chest for viewed-product tracking; it matches another identity only when that is
 * also a chest identity with the same chest name.
 */
using Dranera.Troopers.Common;

public sealed class ChestNewArrivalIdentity : ShopNewArrivalIdentity
{
	private ChestName chestName;

	public ChestNewArrivalIdentity(ChestName chestName)
	{
		this.chestName = chestName;
	}

	public override bool IsIdentical(ShopNewArrivalIdentity identity)
	{
		if (identity is ChestNewArrivalIdentity) {
			ChestNewArrivalIdentity chestNewArrivalIdentity = (ChestNewArrivalIdentity) identity;
			return this.chestName == chestNewArrivalIdentity.chestName;
		}
		return false;
	}
}
