/// <summary>
/// Texts of the arenas and their rewards, keyed by the arena's configuration id.
/// </summary>
public static class ArenaLocUtils
{
    /// <summary>
    /// Each text comes from the "Arena" translation table, under a key made of the arena's
    /// configuration id and a fixed suffix, so each suffix must match the keys in that table.
    /// </summary>
    public static string GetArenaName(string arenaConfigurationId)
    {
        return Loc.GetTranslation("Arena", string.Format("{0}_Name", arenaConfigurationId));
    }

    public static string GetArenaDescription(string arenaConfigurationId)
    {
        return Loc.GetTranslation("Arena", string.Format("{0}_Description", arenaConfigurationId));
    }

    public static string GetArenaMilestoneItemName(string arenaConfigurationId, int itemIndex)
    {
        // The index is appended with no separator: id "A1" and index 2 give the key
        // "A1_Milestone2".
        return Loc.GetTranslation("Arena", string.Format("{0}_Milestone{1}", arenaConfigurationId, itemIndex));
    }

    public static string GetArenaRankingItemName(string arenaConfigurationId, int itemIndex)
    {
        return Loc.GetTranslation("Arena", string.Format("{0}_Ranking{1}", arenaConfigurationId, itemIndex));
    }

    public static string GetRewardCongratulationCaption(ArenaRewardView.ViewRewardType rewardType)
    {
        // string.Format writes a defined enum value by its name, so the key is that name followed
        // by "RewardCongratulation".
        return Loc.GetTranslation("Arena", string.Format("{0}RewardCongratulation", rewardType));
    }
}
