using Dranera.Troopers.Common.Simulation;

/// <summary>
/// How a battle soldier's buffs are shown: a temporary buff gets an icon over the soldier, named
/// after the stat it acts on; a permanent one is part of the soldier's stats.
/// </summary>
public static class BuffUtils
{
    private const string SPRITE_NAME_PREFIX = "IconBuff";

    public static bool IsShowBuffIcon(BattleSoldierBuff buff)
    {
        AssertUtils.NotNull(buff, "buff");

        return buff.BuffType == BuffType.Temporary;
    }

    public static string GetSpriteName(BuffStat stat)
    {
        return string.Format("{0}{1}", SPRITE_NAME_PREFIX, stat);
    }
}
