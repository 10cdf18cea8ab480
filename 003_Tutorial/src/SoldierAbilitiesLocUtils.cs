/*
 * Builds localized ability texts from the Abilities table. Names use the key AbilityName_ plus the
 * enum value. Descriptions look up a template by ability name and let TextFormatter turn it and
 * the ability's parameters into a format string plus an argument list. String arguments are then
 * translated as keys before the format is filled.
 */
using Dranera.Troopers.Common;
using System.Collections.Generic;
using System.Linq;

public static class SoldierAbilitiesLocUtils
{
    public static string GetLocalizedName(this SoldierAbilityName abilityName)
    {
        string nameKey = string.Format("AbilityName_{0}", abilityName);

        return Loc.GetTranslation("Abilities", nameKey);
    }

    public static string GetLocalizedShortDescription(this SoldierAbility ability)
    {
        string shortNameKey = string.Format("AbilityShortDescription_{0}", ability.Name);

        string translation = Loc.GetTranslation("Abilities", shortNameKey);

        Tuple<string, object[]> stringFormat =
            TextFormatter.GetStringFormat(translation, ability.ShortDescriptionParams);

        object[] descriptionParameters = GetLocalizedDescriptionParameters(stringFormat.Second);

        // Throws FormatException if the format string refers to more arguments than the list
        // holds.
        return string.Format(stringFormat.First, descriptionParameters);
    }

    public static string GetLocalizedDescription(this SoldierAbility ability)
    {
        string descriptionKey = string.Format("AbilityDescription_{0}", ability.Name);

        string translation = Loc.GetTranslation("Abilities", descriptionKey);

        Tuple<string, object[]> stringFormat =
            TextFormatter.GetStringFormat(translation, ability.DescriptionParams);

        object[] descriptionParameters = GetLocalizedDescriptionParameters(stringFormat.Second);

        return string.Format(stringFormat.First, descriptionParameters);
    }

    private static object[] GetLocalizedDescriptionParameters(IList<object> descriptionParams)
    {
        var resultDescriptionParams = new List<object>(descriptionParams.Count);

        foreach (object param in descriptionParams)
        {
            // Any string argument is treated as a translation key, so a parameter "Key" becomes
            // its Abilities translation while a number such as 3 passes through unchanged. The
            // order and count of arguments are kept.
            var paramKey = param as string;
            if (paramKey != null)
            {
                resultDescriptionParams.Add(Loc.GetTranslation("Abilities", paramKey));
            }
            else
            {
                resultDescriptionParams.Add(param);
            }
        }

        return resultDescriptionParams.ToArray();
    }
}
