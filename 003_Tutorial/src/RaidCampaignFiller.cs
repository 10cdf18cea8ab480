/*
 * Rebuilds the raid campaign list from server progress data. Progress missions become available
 * entries that carry their completed and discovered flags. For those raids, every configured
 * mission missing for some Difficulty value is added as a locked entry. Missions are grouped by
 * campaign id and then by difficulty, and each group becomes a CampaignDifficulty with the
 * player's stats. Each campaign then becomes a TemporaryCampaign of type Raid, timed from
 * progress.
 */
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Configuration.Data;
using Dranera.Troopers.Communication;

public class RaidCampaignFiller : ICampaignFiller
{
    private readonly PvEConfiguration configuration;

    private readonly Player player;

    public RaidCampaignFiller(PvEConfiguration configuration, Player player)
    {
        this.configuration = configuration;
        this.player = player;
    }

    public void FillCampaigns(PvEProgressData progressData, IList<Campaign> campaignsDestination)
    {
        var missions = new List<CampaignMission>();
        // Each mission takes the difficulty of the raid progress entry that holds it, so one raid
        // id can appear under several difficulties.
        foreach (var eventCampaign in progressData.RaidCampaigns)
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

        var availableCampaignIds = progressData.RaidCampaigns.Select(item => item.Id);
        var availableCampaigns = new List<ClientCampaignConfig>();
        availableCampaignIds = availableCampaignIds.Distinct();
        foreach (var availableCampaignId in availableCampaignIds)
        {
            // Each distinct raid id is looked up in the raid configuration, so the placeholder
            // pass covers only raids the player has progress for.
            var campaignObject = configuration.RaidCampaigns.First(item => item.Id == availableCampaignId);
            availableCampaigns.Add(campaignObject);
        }

        foreach (var clientCampaignConfig in availableCampaigns)
        {
            foreach (var clientMissionConfig in clientCampaignConfig.MissionsConfig)
            {
                foreach (Difficulty difficulty in System.Enum.GetValues(typeof(Difficulty)))
                {
                    // Exists scans the whole list for each campaign, mission and difficulty
                    // triple, which leaves progress-built entries intact. For example, 4
                    // configured missions across 3 difficulties with 2 of them reported yields 10
                    // locked additions.
                    if (!missions.Exists(item => item.MissionKey.MissionId == clientMissionConfig.Id && item.MissionKey.Difficulty == difficulty && item.MissionKey.CampaignId == clientCampaignConfig.Id))
                    {
                        var campaignMissionKey = new CampaignMissionKey(clientCampaignConfig.Id, clientMissionConfig.Id, difficulty);
                        var campaignMission = new CampaignMission(campaignMissionKey, configuration);
                        missions.Add(campaignMission);
                    }
                }
            }
        }

        var groupByCampaign = missions.GroupBy(m => m.MissionKey.CampaignId);
        campaignsDestination.Clear();

        foreach (var campaignGroup in groupByCampaign)
        {
            // GroupBy keeps first-seen order, and reported missions were added first, so their
            // difficulties come before difficulties filled in only by placeholders.
            var groupByDifficulty = campaignGroup.GroupBy(m => m.MissionKey.Difficulty);
            var campaignDifficulties = new List<CampaignDifficulty>();
            foreach (var difficultyGroup in groupByDifficulty)
            {
                campaignDifficulties.Add(new CampaignDifficulty(campaignGroup.Key, difficultyGroup.Key, configuration, difficultyGroup.ToList(), player.Stats));
            }
            // The timer comes from the first raid progress entry with this id.
            var time = progressData.RaidCampaigns.First(c => c.Id == campaignGroup.Key).Timer;
            campaignsDestination.Add(new TemporaryCampaign(campaignGroup.Key, campaignDifficulties, time, configuration, CampaignType.Raid));
        }
    }
}
