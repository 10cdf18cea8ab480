/*
 * Answers client-side PvE questions by searching the story, event and raid campaign lists in the
 * PvE config: which kind a campaign is, its rewards, energy, level and rarity limits, its
 * missions' data, and which mission follows a given one. The constructor joins the three lists
 * into one lookup list, so every by-id lookup through GetCampaignConfig searches all kinds. The
 * private helpers resolve the campaign, then the mission, then the difficulty, and throw
 * KeyNotFoundException at the first step that misses. The squad-capacity methods read the
 * player-level table from the game config, and on a missing entry they log an error and return 0
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common.Configuration;
using Dranera.Troopers.Common.Configuration.Data;
using Dranera.Troopers.Common.Utils;
using Dranera.Troopers.Common;

public sealed class PvEConfiguration : PvEConfigurationBase 
{
    private readonly ClientPvEConfig pveCfg;
    private readonly ClientGameConfig gameConfig;
    private readonly ClientPresentationConfig presentationConfig;

    /// <summary>
    /// Holds story, then event, then raid campaigns, built once in the constructor; the List
    /// constructor copies the entries, so later changes to the source lists are not seen here.
    /// </summary>
    private IList<ClientCampaignConfig> allCampaigns;

    public PvEConfiguration(ClientPvEConfig pveCfg, ClientGameConfig gameConfig, ClientPresentationConfig presentationConfig)
         : base(gameConfig)
    {
        this.pveCfg = pveCfg;
        this.gameConfig = gameConfig;
        this.presentationConfig = presentationConfig;
        // The order of concatenation sets lookup precedence: if an id appears in two lists,
        // GetCampaignConfig returns the story entry before the event one, and the event entry
        // before the raid one.
        var allCampaigns = new List<ClientCampaignConfig>(pveCfg.StoryCampaigns);
        allCampaigns.AddRange(pveCfg.EventCampaigns);
        allCampaigns.AddRange(pveCfg.RaidCampaigns);
        this.allCampaigns = allCampaigns;
    }

    public override int GetFightingSquadCapacity(int playerLevel)
    {
       // When the base lookup throws InvalidOperationException for an unconfigured level, the
       // error is logged and the capacity is reported as 0, so callers never see that exception.
       try
       {
        return base.GetFightingSquadCapacity(playerLevel);
       }
       catch(InvalidOperationException)
       {
            Logger.LogError(String.Format("No fighting squad capacity configured for player level {0}.", playerLevel), "CONFIGURATION");
            return 0;
       }
    }

    public int GetMaxFightingSquadCapacity()
    {
        // Sorting descending and taking the first yields the largest capacity in the table, e.g.
        // capacities 3, 5, 4 give 5; an empty table gives null, which is logged and returns 0.
        var pvELevelCfg =
            gameConfig.PlayerLevelsConfig.OrderByDescending(
                levelCfg => levelCfg.PvEFightingSquadCapacity).FirstOrDefault();
        
        if (pvELevelCfg != null)
            return pvELevelCfg.PvEFightingSquadCapacity;

        Logger.LogError("No configured player levels", "CONFIGURATION");
        return 0;
    }

    public int GetPlayerLevelForFightingSquadCapacity(int squadCapacity)
    {
        // Only an exact capacity match counts, so a value between configured capacities returns 0.
        // OrderBy is stable, so when levels 4 and 5 both give capacity 3, the one listed first in
        // the table is returned.
        var playerLevelConfig =
            gameConfig.PlayerLevelsConfig.OrderBy(levelCfg => levelCfg.PvEFightingSquadCapacity)
                .FirstOrDefault(levelCfg => levelCfg.PvEFightingSquadCapacity == squadCapacity);

        if (playerLevelConfig != null)
            return playerLevelConfig.Level;
        
        Logger.LogError(String.Format("No player level configured of the squad capacity {0}.", squadCapacity), "CONFIGURATION");
        return 0;
    }

    public IList<ClientCampaignConfig> StoryCampaigns
    {
        // Returns the config's own list object, not a copy.
        get { return pveCfg.StoryCampaigns; }
    }

    public IList<ClientCampaignConfig> EventCampaigns
    {
        get { return pveCfg.EventCampaigns; }
    }

    public IList<ClientCampaignConfig> RaidCampaigns
    {
        get { return pveCfg.RaidCampaigns; }
    }

    public bool IsStoryCampaign(string campaignId)
    {
        // Ids are compared with string ==, which is ordinal and case-sensitive.
        return pveCfg.StoryCampaigns.Any(campaign => campaign.Id == campaignId);
    }

    public bool IsEventCampaign(string campaignId)
    {
        return pveCfg.EventCampaigns.Any(campaign => campaign.Id == campaignId);
    }

    public bool IsRaidCampaign(string campaignId)
    {
        return pveCfg.RaidCampaigns.Any(campaign => campaign.Id == campaignId);
    }

    public CampaignType GetCampaignType(string campaignId)
    {
        // Story is tested before event, and any id in neither list, including an unknown one, is
        // reported as Raid.
        return IsStoryCampaign(campaignId) ? CampaignType.Story : IsEventCampaign(campaignId) ? CampaignType.Event : CampaignType.Raid;
    }

    /// <summary>
    /// Dispatches on which list holds the campaign id, in the same story, event, raid order; the
    /// result is null when no mission follows.
    /// </summary>
    public CampaignMissionKey GetNextMissionKey(CampaignMissionKey key)
    {
        var storyCampaign = pveCfg.StoryCampaigns.FirstOrDefault(campaign => campaign.Id == key.CampaignId);
        if (storyCampaign != null)
        {
            return GetNextStoryMissionKey(key);
        }

        var eventCampaign = pveCfg.EventCampaigns.FirstOrDefault(campaign => campaign.Id == key.CampaignId);
        if (eventCampaign != null)
        {
            return GetNextEventMissionKey(key);
        }

        var raidCampaign = pveCfg.RaidCampaigns.FirstOrDefault(campaign => campaign.Id == key.CampaignId);
        if (raidCampaign != null)
        {
            return GetNextRaidMissionKey(key);
        }

        throw new InvalidOperationException(string.Format("Can't find and locate the campaign with id {0}", key.CampaignId));
    }

    public PlayerReward GetCampaignFullDiscoveryReward(string campaignId, Difficulty difficulty)
    {
        return GetCampaignDifficultyConfig(campaignId, difficulty).FullDiscoveryReward;
    }

    public PlayerReward GetCampaignCompletionReward(string campaignId, Difficulty difficulty)
    {
        return GetCampaignDifficultyConfig(campaignId, difficulty).CompletionReward;
    }

    public PlayerReward GetCampaignPossibleReward(string campaignId, Difficulty difficulty)
    {
        // For a raid id this only checks that the presentation config has an entry matching both
        // id and difficulty; non-raid ids skip the check.
        if (this.IsRaidCampaign(campaignId))
        {
            var raidCampaignConfig =
                presentationConfig.RaidCampaignsConfig.FirstOrDefault(
                    item => item.Id == campaignId && item.Difficulty == difficulty);

            if (raidCampaignConfig == null)
            {
                throw new InvalidOperationException(string.Format("Cant find raid campaign with ID: {0} and Difficulty : {1}", campaignId, difficulty));
            }
        }
        // Raid and non-raid ids alike receive a newly constructed PlayerReward here.
        return new PlayerReward();
    }

    public IList<EquipmentSetName> GetRaidCampaignEquipmentSets(string campaignId)
    {
        // Non-raid ids and raid ids without a presentation entry both yield an empty list, but
        // only the second case is logged.
        if (IsRaidCampaign(campaignId))
        {
            var raidCampaignConfig =
                presentationConfig.RaidCampaignsConfig.FirstOrDefault(item => item.Id == campaignId);

            if (raidCampaignConfig == null)
            {
                Logger.LogError(String.Format("Cant find raid campaign with id: {0}", campaignId), "CONFIGURATION");
                return new List<EquipmentSetName>();
            }

            // Returns the presentation config's own list.
            return raidCampaignConfig.PossibleEquipmentSets;
        }
      
        return new List<EquipmentSetName>();
    }

    public int GetCampaignEnergyPerStepRequired(string campaignId, Difficulty difficulty)
    {
        // Like the other campaign-difficulty accessors, throws KeyNotFoundException if the
        // campaign or its difficulty is not configured.
        return GetCampaignDifficultyConfig(campaignId, difficulty).EnergyPerStepRequired;
    }

    public int GetCampaignMissionPointsCount(CampaignMissionKey key)
    {
        return GetMissionDifficultyConfig(key).PointsCount;
    }

    public int GetCampaignMinLevelRequired(string campaignId, Difficulty difficulty)
    {
        return GetCampaignDifficultyConfig(campaignId, difficulty).MinLevelRequired;
    }

    public IList<Rarity> GetAllowedTrooperRarities(string campaignId, Difficulty difficulty)
    {
        var campaignConfig = GetCampaignDifficultyConfig(campaignId, difficulty);
        var min = campaignConfig.MinSoldierRarity;
        var max = campaignConfig.MaxSoldierRarity;

        // The range is inclusive at both ends and keeps the order of RarityUtils.GetAll; if min
        // compares above max, the list is empty.
        return RarityUtils.GetAll().Where(rarity => rarity >= min && rarity <= max).ToList();
    }

    public bool IsCampaignDisabled(string campaignId)
    {
        // An unknown id throws KeyNotFoundException rather than counting as enabled or disabled.
        return GetCampaignConfig(campaignId).IsDisabled;
    }

    public int GetRecommendedTrooperRating(CampaignMissionKey key)
    {
        // Reads the same field as GetMissionRecommendedTrooperRating.
        return GetMissionDifficultyConfig(key).RecommendedTrooperRating;
    }

    public PlayerReward GetMissionFullDiscoveryReward(CampaignMissionKey key)
    {
        return GetMissionDifficultyConfig(key).FullDiscoveryReward;
    }

    public PlayerReward GetMissionCompletionReward(CampaignMissionKey key)
    {
        return GetMissionDifficultyConfig(key).CompletionReward;
    }

    public PlayerReward GetMissionRegularReward(CampaignMissionKey key)
    {
        return GetMissionDifficultyConfig(key).RegularReward;
    }

    public int GetMissionRecommendedTrooperRating(CampaignMissionKey key)
    {
        return GetMissionDifficultyConfig(key).RecommendedTrooperRating;
    }

    public MissionLocationName GetMissionLocationName(CampaignMissionKey key)
    {
        // Uses only campaign and mission ids; the key's difficulty is ignored.
        return GetMissionConfig(key).LocationName;
    }

    // Internal Methods

    private ClientCampaignDifficultyConfig GetCampaignDifficultyConfig(string campaignId, Difficulty difficulty)
    {
        // Throws KeyNotFoundException when the difficulty is missing, after GetCampaignConfig has
        // already thrown for an unknown campaign.
        var campaignConfig = GetCampaignConfig(campaignId);
        var difficultyConfig = campaignConfig.DifficultiesConfig.FirstOrDefault(d => d.Difficulty == difficulty);
        if (difficultyConfig == null)
            throw new KeyNotFoundException(string.Format("Can't find configuration for campaign difficulty with campaignId = {0} and difficulty = {1}", campaignId, difficulty));
        return difficultyConfig;
    }

    /// <summary>
    /// Resolves campaign, then mission, then difficulty; each error message names the ids known at
    /// the step that failed.
    /// </summary>
    private ClientMissionDifficultyConfig GetMissionDifficultyConfig(CampaignMissionKey key)
    {
        var campaignConfig = GetCampaignConfig(key.CampaignId);
        var missionConfig = campaignConfig.MissionsConfig.FirstOrDefault(m => m.Id == key.MissionId);
        if (missionConfig == null)
            throw new KeyNotFoundException(String.Format("Can't find configuration for mission with campaignId = {0} and missionId = {1}", key.CampaignId, key.MissionId));
        var difficultyConfig = missionConfig.DifficultiesConfig.FirstOrDefault(d => d.Difficulty == key.Difficulty);
        if (difficultyConfig == null)
            throw new KeyNotFoundException(string.Format("Can't find configuration for mission difficulty with campaignId = {0}, missionId = {1} and difficulty = {2}", key.CampaignId, key.MissionId, key.Difficulty));
        return difficultyConfig;
    }

    private ClientMissionConfig GetMissionConfig(CampaignMissionKey key)
    {
        var campaignConfig = GetCampaignConfig(key.CampaignId);
        var missionConfig = campaignConfig.MissionsConfig.FirstOrDefault(m => m.Id == key.MissionId);
        if (missionConfig == null)
            throw new KeyNotFoundException(string.Format("Can't find configuration for mission with campaignId = {0} and missionId = {1}", key.CampaignId, key.MissionId));
        return missionConfig;
    }

    /// <summary>
    /// Story order runs to the next mission, then to the first mission of the next story campaign,
    /// then round to the first story campaign at the next difficulty. With campaigns A(m1, m2) and
    /// B(m1): (A, m2, d) gives (B, m1, d); (B, m1, d) gives (A, m1, next of d); at the last
    /// difficulty it gives null.
    /// </summary>
    private CampaignMissionKey GetNextStoryMissionKey(CampaignMissionKey key)
    {
        var campaigns = pveCfg.StoryCampaigns;
        // First throws InvalidOperationException if the mission id is not in the campaign; the
        // campaign itself was already found by the caller.
        var campaign = campaigns.First(c => c.Id == key.CampaignId);
        var campaignIndex = campaigns.IndexOf(campaign);
        var mission = campaign.MissionsConfig.First(m => m.Id == key.MissionId);
        var missionIndex = campaign.MissionsConfig.IndexOf(mission);

        // Check whether mission is not last in campaign
        if (missionIndex + 1 <= campaign.MissionsConfig.Count - 1)
        {
            string nextMissionID = campaign.MissionsConfig.ElementAt(missionIndex + 1).Id;
            return new CampaignMissionKey(key.CampaignId, nextMissionID, key.Difficulty);
        }

        // Check whether campaign is not last
        if (campaignIndex + 1 <= campaigns.Count - 1)
        {
            var nextCampaign = campaigns.ElementAt(campaignIndex + 1);
            // ElementAt(0) throws if the next campaign has no missions.
            var nextMission = nextCampaign.MissionsConfig.ElementAt(0);
            return new CampaignMissionKey(nextCampaign.Id, nextMission.Id, key.Difficulty);
        }

        // Check whether campaign is not hard
        if (!DifficultyUtils.IsLast(key.Difficulty))
        {
            var nextDifficulty = DifficultyUtils.Next(key.Difficulty);
            var nextCampaign = campaigns.ElementAt(0); // First campaign
            var nextMission = nextCampaign.MissionsConfig.ElementAt(0); // First mission
            return new CampaignMissionKey(nextCampaign.Id, nextMission.Id, nextDifficulty);
        }

        return null;
    }

    /// <summary>
    /// Event campaigns advance only within one campaign; after its last mission the result is null,
    /// with no move to another campaign or difficulty.
    /// </summary>
    private CampaignMissionKey GetNextEventMissionKey(CampaignMissionKey key)
    {
        var campaigns = pveCfg.EventCampaigns;
        var campaign = campaigns.First(c => c.Id == key.CampaignId);
        var mission = campaign.MissionsConfig.First(m => m.Id == key.MissionId);
        var missionIndex = campaign.MissionsConfig.IndexOf(mission);

        // Check whether mission is not last in campaign
        if (missionIndex + 1 <= campaign.MissionsConfig.Count - 1)
        {
            string nextMissionID = campaign.MissionsConfig.ElementAt(missionIndex + 1).Id;
            return new CampaignMissionKey(key.CampaignId, nextMissionID, key.Difficulty);
        }

        return null;
    }

    /// <summary>
    /// Raids follow the same in-campaign-only rule as events.
    /// </summary>
    private CampaignMissionKey GetNextRaidMissionKey(CampaignMissionKey key)
    {
        var campaigns = pveCfg.RaidCampaigns;
        var campaign = campaigns.First(c => c.Id == key.CampaignId);
        var mission = campaign.MissionsConfig.First(m => m.Id == key.MissionId);
        var missionIndex = campaign.MissionsConfig.IndexOf(mission);

        // Check whether mission is not last in campaign
        if (missionIndex + 1 <= campaign.MissionsConfig.Count - 1)
        {
            string nextMissionID = campaign.MissionsConfig.ElementAt(missionIndex + 1).Id;
            return new CampaignMissionKey(key.CampaignId, nextMissionID, key.Difficulty);
        }

        return null;
    }

    private ClientCampaignConfig GetCampaignConfig(string campaignId)
    {
        // Searches the combined list, so story, event and raid ids all resolve here, story first
        // on duplicates.
        var campaignConfig = allCampaigns.FirstOrDefault(c => c.Id == campaignId);
        if (campaignConfig == null)
            throw new KeyNotFoundException(string.Format("Can't find configuration for campaign with id = {0}", campaignId));
        return campaignConfig;
    }
}
