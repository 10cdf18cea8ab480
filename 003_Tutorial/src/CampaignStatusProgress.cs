/// <summary>
/// Immutable pair of flags telling whether a campaign has just become completed and whether it has
/// just become explored.
/// </summary>
public sealed class CampaignStatusProgress
{
	public CampaignStatusProgress(bool campaignBecomeCompleted, bool campaignBecomeExplored)
	{
		CampaignBecomeCompleted = campaignBecomeCompleted;
		CampaignBecomeExplored = campaignBecomeExplored;
	}

	public bool CampaignBecomeCompleted { get; private set; }

	public bool CampaignBecomeExplored { get; private set; }
}
