/*
 * Identifies a draft card for viewed-product tracking; another identity matches only if it is also
 * a draft card identity with the same draft card name.
 */
using Dranera.Troopers.Common;

public sealed class DraftCardNewArrivalIdentity : ShopNewArrivalIdentity
{
	private readonly DraftCardName draftCardName;

	public DraftCardNewArrivalIdentity(DraftCardName draftCardName)
	{
		this.draftCardName = draftCardName;
	}

	public override bool IsIdentical(ShopNewArrivalIdentity identity)
	{
		if (identity is DraftCardNewArrivalIdentity) {
			DraftCardNewArrivalIdentity draftCardNewArrivalIdentity = (DraftCardNewArrivalIdentity) identity;
			return this.draftCardName == draftCardNewArrivalIdentity.draftCardName;
		}
		return false;
	}
}
