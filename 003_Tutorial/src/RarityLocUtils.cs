using Dranera.Troopers.Common;

/// <summary>
/// Names of the rarities.
/// </summary>
public static class RarityLocUtils
{
    public static string GetLocalizedName(this Rarity rarity)
    {
        return Loc.GetTranslation("Rarity", rarity.ToString());
    }
}
