/// <summary>
/// Texts of the player's level.
/// </summary>
public static class PlayerLocUtils
{
    /// <summary>
    /// E.g. "Level 5".
    /// </summary>
    public static string GetLocalizedLevel(int level)
    {
        return string.Format("{0} {1}", Loc.GetTranslation("Player", "PlayerLevel"), level);
    }

    /// <summary>
    /// E.g. "Lv. 5".
    /// </summary>
    public static string GetShortLocalizedLevel(int level)
    {
        return string.Format("{0} {1}", Loc.GetTranslation("Player", "PlayerLevelShort"), level);
    }
}
