using System;

/// <summary>
/// Gives the filler that builds the player's campaigns of a kind from the PvE progress and the
/// current PvE configuration.
/// </summary>
public sealed class CampaignFillerFactory
{
    private readonly Player player;

    public CampaignFillerFactory(Player player)
    {
        AssertUtils.NotNull(player, "player");
        this.player = player;
    }

    public ICampaignFiller CreateCampaignFiller(CampaignType campaignType)
    {
        var configuration = new GameConfigProvider().PvEConfiguration;
        switch (campaignType)
        {
            case CampaignType.Story:
                return new StoryCampaignFiller(configuration, player);
            case CampaignType.Event:
                return new EventCampaignFiller(configuration, player);
            case CampaignType.Raid:
                return new RaidCampaignFiller(configuration, player);
            default:
                throw new ArgumentOutOfRangeException("campaignType", campaignType, "No campaigns of this type are kept in the PvE progress.");
        }
    }
}
