/*
 * Holds one campaign mission's identity and progress flags. Its rewards and recommended rating are
 * not stored: each read looks them up by mission key in the shared PvE configuration, so they
 * always follow the configuration.
 */
using Dranera.Troopers.Common;

public sealed class CampaignMission
{
	private readonly PvEConfiguration configuration;

	public CampaignMission(CampaignMissionKey key, PvEConfiguration configuration)
	{
		this.configuration = configuration;

		MissionKey = key;
		// The ids are joined with no separator, so campaign "c1" and mission "m2" give "c1m2".
		Name = key.CampaignId + key.MissionId;
		IsAvailable = false;
		IsCompleted = false;
		IsFullyDiscovered = false;
	}

	public CampaignMissionKey MissionKey { get; private set; }

	public string Name { get; private set; }

	public PlayerReward ExplorationReward
	{
		get
		{
			return configuration.GetMissionFullDiscoveryReward(MissionKey);
		}
	}

	public PlayerReward CompletionReward
	{
		get
		{
			return configuration.GetMissionCompletionReward(MissionKey);
		}
	}

	public PlayerReward RegularReward
	{
		get
		{
			return configuration.GetMissionRegularReward(MissionKey);
		}
	}

	public int RecommendedTrooperRating
	{
		get
		{
			return configuration.GetMissionRecommendedTrooperRating(MissionKey);
		}
	}

	public bool IsAvailable { get; set; }

	public bool IsCompleted { get; set; }

	public bool IsFullyDiscovered { get; set; }

	public MissionStatus Status
	{
		get
		{
			// Full discovery takes precedence over completion, so a mission flagged both ways
			// reports FullyDiscovered.
			if (IsFullyDiscovered)
			   {
				return MissionStatus.FullyDiscovered;
			}
			if (IsCompleted)
			{
				return MissionStatus.Completed;
			}
			return MissionStatus.NotCompleted;
		}
	}
}
