using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;

/// <summary>
/// The missions of one campaign at one difficulty, with the difficulty's requirements and rewards
/// read from the PvE configuration.
/// </summary>
public sealed class CampaignDifficulty
{
    private readonly PvEConfiguration configuration;
    private readonly PlayerStats playerStats;

    public CampaignDifficulty(string campaignId, Difficulty difficulty, PvEConfiguration configuration,
                              IList<CampaignMission> missions, PlayerStats playerStats)
    {
        AssertUtils.NotNull(configuration, "configuration");
        AssertUtils.NotNull(missions, "missions");
        AssertUtils.NotNull(playerStats, "playerStats");

        CampaignId = campaignId;
        Difficulty = difficulty;
        Missions = missions;
        this.configuration = configuration;
        this.playerStats = playerStats;
    }

    public string CampaignId { get; private set; }

    public Difficulty Difficulty { get; private set; }

    public IList<CampaignMission> Missions { get; private set; }

    /// <summary>
    /// Open when one of its missions is open and the player has the level it requires.
    /// </summary>
    public bool IsAvailable
    {
        get { return Missions.Any(mission => mission.IsAvailable) && playerStats.Level >= MinLevelRequired; }
    }

    /// <summary>
    /// The lowest status of its missions: fully discovered when all are, completed when all are at
    /// least completed.
    /// </summary>
    public MissionStatus Status
    {
        get
        {
            if (Missions.All(mission => mission.Status == MissionStatus.FullyDiscovered))
            {
                return MissionStatus.FullyDiscovered;
            }

            if (Missions.All(mission => mission.Status != MissionStatus.NotCompleted))
            {
                return MissionStatus.Completed;
            }

            return MissionStatus.NotCompleted;
        }
    }

    public int EnergyPerStepRequired
    {
        get { return configuration.GetCampaignEnergyPerStepRequired(CampaignId, Difficulty); }
    }

    public int MinLevelRequired
    {
        get { return configuration.GetCampaignMinLevelRequired(CampaignId, Difficulty); }
    }

    public IList<Rarity> AllowedTrooperRarities
    {
        get { return configuration.GetAllowedTrooperRarities(CampaignId, Difficulty); }
    }

    public PlayerReward CompletionReward
    {
        get { return configuration.GetCampaignCompletionReward(CampaignId, Difficulty); }
    }

    public PlayerReward ExplorationReward
    {
        get { return configuration.GetCampaignFullDiscoveryReward(CampaignId, Difficulty); }
    }

    public PlayerReward FullPossibleReward
    {
        get { return configuration.GetCampaignPossibleReward(CampaignId, Difficulty); }
    }
}
