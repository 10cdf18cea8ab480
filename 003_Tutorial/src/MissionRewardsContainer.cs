/*
 * Bundles the rewards granted at the end of a mission and applies them in a fixed order: node
 * exploration first, then mission progress, then campaign progress.
 */
using System.Linq;
using Dranera.Troopers.Common;

/// <summary>
/// Certain reward container for end of mission rewards
/// </summary>
public sealed class MissionRewardsContainer
{
	public MissionApplicableReward NodeExplorationReward { get; set; }

	public MissionProgressReward[] MissionProgressReward{get; set;}

	public MissionProgressReward[] CampaignProgressReward{get; set;}
	
	public bool CanLeaveMissionSafety{ get; set;}

	public bool IsMissionFullDiscoveredThisTime {get; set;}

	public bool HasMissionProgressRewards
	{
		get
		{
			// True only if the array exists and at least one entry is non-empty. When true,
			// ApplyMissionProgressRewards applies every entry, empty ones included.
			return this.MissionProgressReward != null && this.MissionProgressReward.Any(item => !item.ApplicableReward.IsEmpty);
        }
    }

	public bool HasCampaignProgressRewards
	{
		get
		{
			return this.CampaignProgressReward != null && this.CampaignProgressReward.Any(item => !item.ApplicableReward.IsEmpty);
		}
	}

	public void ApplyReward()
	{
		this.NodeExplorationReward.ApplyReward();

		ApplyMissionProgressRewards();
		ApplyCampaignProgressRewards();
	}

	private void ApplyCampaignProgressRewards()
	{
		// Same rule as for mission progress: every entry is applied once at least one is
		// non-empty.
		if (this.HasCampaignProgressRewards)
		{
			foreach (var campaignReward in this.CampaignProgressReward)
			{
				campaignReward.ApplicableReward.ApplyReward();
			}
		}
	}

	private void ApplyMissionProgressRewards()
	{
		if (this.HasMissionProgressRewards)
		{
			foreach (var missionReward in this.MissionProgressReward)
			{
				missionReward.ApplicableReward.ApplyReward();
			}
		}
	}
}
