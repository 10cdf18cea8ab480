/// <summary>
/// Identifies a shop offer by its string id; it matches only another offer identity whose id is
/// equal by ordinal string comparison.
/// </summary>
public class OfferNewArrivalIdentity : ShopNewArrivalIdentity
{
	public OfferNewArrivalIdentity(string id)
	{
		this.Id = id;
	}

	public string Id { get; set; }

	public override bool IsIdentical(ShopNewArrivalIdentity identity)
	{
		if (identity is OfferNewArrivalIdentity)
		{
			OfferNewArrivalIdentity offerNewArrivalIdentity = (OfferNewArrivalIdentity)identity;
			return this.Id == offerNewArrivalIdentity.Id;
		}
		return false;
	}
}
