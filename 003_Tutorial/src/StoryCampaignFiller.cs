/*
 * Rebuilds story campaigns from server progress data. Missions reported in progress become
 * available entries with their completed and discovered flags. The configuration's next-mission
 * chain is then followed from the last of them, appending locked entries until no key is returned.
 * The result is grouped by campaign and by difficulty into StoryCampaign objects, which replace
 * the destination's contents.
 */
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Communication;

public class StoryCampaignFiller : ICampaignFiller
{
	private readonly PvEConfiguration configuration;

	private readonly Player player;

	public StoryCampaignFiller(PvEConfiguration configuration, Player player)
	{
		this.configuration = configuration;
		this.player = player;
	}

	public void FillCampaigns(PvEProgressData progressData, IList<Campaign> campaignsDestination)
	{
		var missions = new List<CampaignMission>();
		foreach (var campaign in progressData.StoryCampaigns)
		{
			foreach (var mission in campaign.Missions)
			{
				var campaignMissionKey = new CampaignMissionKey(campaign.Id, mission.Id, campaign.Difficulty);
				var campaignMission = new CampaignMission(campaignMissionKey, configuration)
				{
					IsAvailable = true,
					IsCompleted = mission.IsCompleted,
					IsFullyDiscovered = mission.IsFullyDiscovered
				};
				missions.Add(campaignMission);
			}
		}

		// Create next missions after completed story
		var lastCompletedStoryMissionKey = configuration.GetNextMissionKey(missions.Last().MissionKey);
		while (lastCompletedStoryMissionKey != null)
		{
		    // A fresh key is made with the same campaign, mission and difficulty. The next key may
		    // belong to another campaign, which then gets its own group.
		    var nextMissionKey = new CampaignMissionKey(lastCompletedStoryMissionKey.CampaignId, lastCompletedStoryMissionKey.MissionId, lastCompletedStoryMissionKey.Difficulty);
		    var nextMission = new CampaignMission(nextMissionKey, configuration);
			missions.Add(nextMission);
			lastCompletedStoryMissionKey = configuration.GetNextMissionKey(missions.Last().MissionKey);
		}

		var groupByCampaign = missions.GroupBy(m => m.MissionKey.CampaignId);
		campaignsDestination.Clear();
		foreach (var campaignGroup in groupByCampaign)
		{
			var groupByDifficulty = campaignGroup.GroupBy(m => m.MissionKey.Difficulty);
			var campaignDifficulties = new List<CampaignDifficulty>();
			foreach (var difficultyGroup in groupByDifficulty)
			{
				campaignDifficulties.Add(new CampaignDifficulty(campaignGroup.Key, difficultyGroup.Key, configuration, difficultyGroup.ToList(), player.Stats));
			}
			campaignsDestination.Add(new StoryCampaign(campaignGroup.Key, campaignDifficulties, configuration));
		}
	}
}
