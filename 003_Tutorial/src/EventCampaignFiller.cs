/*
 * Rebuilds the event campaign list from server progress data. Missions reported in progress become
 * available entries with their completed and discovered flags. Every other mission the
 * configuration defines for those campaigns is added as a locked entry for each Difficulty value.
 * The missions are then grouped by campaign and by difficulty into TemporaryCampaign objects of
 * type Event, each timed by its progress timer, and these replace the destination's contents.
 */
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Configuration.Data;
using Dranera.Troopers.Communication;

public class EventCampaignFiller : ICampaignFiller
{
	private readonly PvEConfiguration configuration;

	private readonly Player player;

	public EventCampaignFiller(PvEConfiguration configuration, Player player)
	{
		this.configuration = configuration;
		this.player = player;
	}

	public void FillCampaigns(PvEProgressData progressData, IList<Campaign> campaignsDestination)
	{
		var missions = new List<CampaignMission>();
		foreach (var eventCampaign in progressData.EventCampaigns)
		{
			foreach (var mission in eventCampaign.Missions)
			{
				var campaignMissionKey = new CampaignMissionKey(eventCampaign.Id, mission.Id, eventCampaign.Difficulty);
				var campaignMission = new CampaignMission(campaignMissionKey, configuration)
				{
					IsAvailable = true,
					IsCompleted = mission.IsCompleted,
					IsFullyDiscovered = mission.IsFullyDiscovered
				};
				missions.Add(campaignMission);
			}
		}

		var availableCampaignIds = progressData.EventCampaigns.Select(item => item.Id);
		var availableCampaigns = new List<ClientCampaignConfig>();
		// Only campaigns present in progress are filled out, and each one's configuration is
		// looked up once.
		availableCampaignIds = availableCampaignIds.Distinct();
		foreach (var availableCampaignId in availableCampaignIds)
		{
			var campaignObject = configuration.EventCampaigns.First(item => item.Id == availableCampaignId);
			availableCampaigns.Add(campaignObject);
		}

		foreach (var campaign in availableCampaigns)
		{
			foreach (var clientMissionConfig in campaign.MissionsConfig)
			{
				foreach (Difficulty difficulty in System.Enum.GetValues(typeof(Difficulty)))
				{
					// This check skips combinations already built from progress, so a reported
					// mission keeps its flags. For example, a campaign with 3 configured missions
					// and 2 difficulties ends with 6 missions in total.
					if (!missions.Exists(item => item.MissionKey.MissionId == clientMissionConfig.Id && item.MissionKey.Difficulty == difficulty && item.MissionKey.CampaignId == campaign.Id))
					{
						var campaignMissionKey = new CampaignMissionKey(campaign.Id, clientMissionConfig.Id, difficulty);
						var campaignMission = new CampaignMission(campaignMissionKey, configuration);
						missions.Add(campaignMission);
					}
				}
			}
		}

		var groupByCampaign = missions.GroupBy(m => m.MissionKey.CampaignId);
		// The destination is cleared only after all missions are built. It then receives one
		// campaign per distinct campaign id, in first-seen order.
		campaignsDestination.Clear();

		foreach (var campaignGroup in groupByCampaign)
		{
			var groupByDifficulty = campaignGroup.GroupBy(m => m.MissionKey.Difficulty);
		    var campaignDifficulties = new List<CampaignDifficulty>();
			foreach (var difficultyGroup in groupByDifficulty)
			{
			    campaignDifficulties.Add(new CampaignDifficulty(campaignGroup.Key, difficultyGroup.Key, configuration, difficultyGroup.ToList(), player.Stats));
			}
            // Every group key came from progress data, so a match exists. When several entries
            // share one id, the first entry's timer is used.
            var time = progressData.EventCampaigns.First(c => c.Id == campaignGroup.Key).Timer;
            campaignsDestination.Add(new TemporaryCampaign(campaignGroup.Key, campaignDifficulties, time, configuration, CampaignType.Event));
		}
	}
}
