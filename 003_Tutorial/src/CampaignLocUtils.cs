/// <summary>
/// Texts of the campaigns.
/// </summary>
public static class CampaignLocUtils
{
    public static string GetScenariosPageTitle(CampaignType campaignType)
    {
        // The key is the enum member's name plus "PageTitle"; renaming a member changes the key.
        return Loc.GetTranslation("ScenariosScreen", string.Format("{0}PageTitle", campaignType));
    }

    public static string GetCampaignName(string campaignId)
    {
        return Loc.GetTranslation("ScenariosScreen", string.Format("{0}_Name", campaignId));
    }
}
