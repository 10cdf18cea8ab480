using Dranera.Troopers.Common;

/// <summary>
/// Sprite names of soldier abilities.
/// </summary>
public static class SoldierAbilitiesUtils
{
    private const string ABILITY_ICON_NAME_PREFIX = "Ability";

    public static string GetSpriteName(this SoldierAbilityName abilityName)
    {
        return ABILITY_ICON_NAME_PREFIX + abilityName;
    }
}
