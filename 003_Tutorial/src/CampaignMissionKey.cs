/*
 * Identifies a mission by campaign id, mission id and difficulty. Equality covers all three, so
 * keys built separately can match in lookups and hashed collections.
 */
using Dranera.Troopers.Common;

public class CampaignMissionKey
{
	public CampaignMissionKey(string campaignId, string missionId, Difficulty difficulty)
	{
		MissionId = missionId;
		CampaignId = campaignId;
		Difficulty = difficulty;
	}

	public string MissionId { get; private set; }

	public string CampaignId { get; private set; }

	public Difficulty Difficulty { get; private set; }

	public override bool Equals(object obj)
	{
	    if (obj == null)
	    {
	        return false;
	    }
		// Strings compare by value here, so two distinct key objects with equal ids and the same
		// difficulty are equal.
		var key = (CampaignMissionKey)obj;
		var isMissionIdSame = key.MissionId == MissionId;
		var isCampaignIdSame = key.CampaignId == CampaignId;
        var isDifficultySame = key.Difficulty == Difficulty;
	    return isCampaignIdSame && isMissionIdSame && isDifficultySame;
	}

	public override int GetHashCode()
	{
	    // Combines the same fields that Equals compares, so equal keys hash alike.
	    unchecked
	    {
	        // A null id contributes 0, and each step multiplies by 397 before the next xor, so
	        // swapping field values changes the hash.
	        var hash = MissionId != null ? MissionId.GetHashCode() : 0;
	        hash = (hash * 397) ^ (CampaignId != null ? CampaignId.GetHashCode() : 0);
	        hash = (hash * 397) ^ Difficulty.GetHashCode();
	        return hash;
	    }
	}
}
