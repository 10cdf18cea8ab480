/// <summary>
/// Names of the medals and their parts: by type and tier, with the soldier class for special
/// ones.
/// </summary>
public static class MedalLocUtils
{
    private const string Category = "Medals";

    public static string GetLocalizedName(this Medal medal)
    {
        var specialMedal = medal as SpecialMedal;
        string nameKey = specialMedal != null
            ? string.Format("Medal{0}{1}{2}", medal.Type, specialMedal.SoldierClass, medal.Identity.MedalTier)
            : string.Format("Medal{0}{1}", medal.Type, medal.Identity.MedalTier);

        return Loc.GetTranslation(Category, nameKey);
    }

    /// <summary>
    /// A part is named after the medal it assembles into.
    /// </summary>
    public static string GetLocalizedName(this MedalPart medalPart)
    {
        return Loc.GetFormatedTranslation(Category, "MedalPart", medalPart.ToMedal().GetLocalizedName());
    }
}
