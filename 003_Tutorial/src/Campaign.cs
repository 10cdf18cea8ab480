using System.Collections.Generic;

/// <summary>
/// A PvE campaign: its missions grouped by difficulty, in the order the filler built them. The
/// kinds of campaign decide when a campaign is available.
/// </summary>
public abstract class Campaign
{
    private readonly PvEConfiguration configuration;

    protected Campaign(string id, IList<CampaignDifficulty> campaignDifficulties, CampaignType type, PvEConfiguration configuration)
    {
        AssertUtils.NotEmpty(id, "id");
        AssertUtils.NotNull(campaignDifficulties, "campaignDifficulties");
        AssertUtils.NotNull(configuration, "configuration");

        Id = id;
        CampaignDifficulties = campaignDifficulties;
        Type = type;
        this.configuration = configuration;
    }

    public string Id { get; private set; }

    public CampaignType Type { get; private set; }

    public IList<CampaignDifficulty> CampaignDifficulties { get; private set; }

    public string Name
    {
        get { return CampaignLocUtils.GetCampaignName(Id); }
    }

    public abstract bool IsAvailable { get; }

    /// <summary>
    /// A disabled campaign is shown but can't be played yet.
    /// </summary>
    public bool IsDisabled
    {
        get { return configuration.IsCampaignDisabled(Id); }
    }

    /// <summary>
    /// The difficulty at the given position (a difficulty tab's index).
    /// </summary>
    public CampaignDifficulty GetMissionSet(int index)
    {
        return CampaignDifficulties[index];
    }

    /// <summary>
    /// True while the player's started mission belongs to this campaign.
    /// </summary>
    public bool IsCampaignActive()
    {
        var currentMission = GameContext.Game.Player.PvEProgress.CurrentMission;
        return currentMission.IsMissionStarted && currentMission.MissionKey.CampaignId == Id;
    }
}
