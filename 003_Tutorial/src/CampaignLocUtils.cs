/// <summary>
/// Texts of the campaigns.
/// </summary>
public static class CampaignLocUtils
{
    public static string GetScenariosPageTitle(CampaignType campaignType)
    {
        return Loc.GetTranslation("ScenariosScreen", string.Format("{0}PageTitle", campaignType));
    }
}
