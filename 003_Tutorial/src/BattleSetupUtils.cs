/*
 * Extension helpers that map a setup action to its icon sprite name, such as Replace to
 * IconReplace, and to its localized label.
 */
using System;

public static class BattleSetupUtils
{
    private const string SPRITE_NAME_PREFIX = "Icon";

    public static string GetSpriteName(this BattleSetupActionName actionName)
    {
        return String.Format("{0}{1}", SPRITE_NAME_PREFIX, actionName);
    }

    public static string GetLocalizedName(this BattleSetupActionName actionName)
    {
        switch (actionName)
        {
            case BattleSetupActionName.Replace:
                return Loc.GetTranslation("BattleSquadEdititngScreen", actionName.ToString());
            // Only Replace has a translation key; any other action name throws.
            default:
                throw new InvalidOperationException(
                    string.Format("Can't find localization for battle setup action name : {0}", actionName));
        }
    }
}
