/*
 * Identifies an advertisement reward for viewed-product tracking; it matches another identity only
 * when that is also an ad identity with an equal reward name.
 */
using Dranera.Troopers.Common;

public class AdNewArrivalIdentity : ShopNewArrivalIdentity
{
	private AdRewardName rewardName;
	public AdNewArrivalIdentity(AdRewardName rewardName)
	{
		this.rewardName = rewardName;
	}

	public override bool IsIdentical(ShopNewArrivalIdentity identity)
	{
		if (identity is AdNewArrivalIdentity) {
			AdNewArrivalIdentity adNewArrivalIdentity = (AdNewArrivalIdentity) identity;
			return this.rewardName == adNewArrivalIdentity.rewardName;
		}
		return false;
	}
}
