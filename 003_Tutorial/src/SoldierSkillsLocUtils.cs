/*
 * Builds localized texts for skills, weapon stats, attack types, skill classes, rank requirements
 * and equipment levels. Simple names are a prefix plus the value, looked up in the Skills table.
 * Descriptions go through TextFormatter to get a format string and arguments, translate string
 * arguments as Skills keys and then format. Requirement texts reuse the localized rank name from
 * SoldierLocUtils.
 */
using System.Collections.Generic;

using Dranera.Troopers.Common;

public static class SoldierSkillsLocUtils
{
    public static string GetLocalizedName(this SoldierSkill skill)
    {
        // Uses the skill's Name, so a Name of X yields SkillName_X.
        string nameKey = string.Format("SkillName_{0}", skill.Name);
        string translation = Loc.GetTranslation("Skills", nameKey);

        return translation;
    }

    public static string GetLocalizedDescription(this SoldierSkill skill, IDictionary<string, object> paramsDescription)
    {
        string descriptionKey = string.Format("SkillDescription_{0}", skill.Name);
        string translation = Loc.GetTranslation("Skills", descriptionKey);

        // The caller's parameter dictionary feeds the template; string arguments in the result are
        // translated in the next step.
        Tuple<string, object[]> descriptionFormat = TextFormatter.GetStringFormat(translation, paramsDescription);
        object[] descriptionParameter = GetLocalizedDescriptionParameters(descriptionFormat.Second);

        string result = string.Format(descriptionFormat.First, descriptionParameter);

        return result;
    }

    public static string GetLocalizedDescription(this SoldierSignatureSkill skill, IDictionary<string, object> paramsDescription)
    {
        string descriptionKey = string.Format("SkillDescription_{0}", skill.Name);
        string translation = Loc.GetTranslation("Skills", descriptionKey);

        // Same as the plain skill overload except that the skill's ParametersLevel is also handed
        // to TextFormatter; both overloads share the SkillDescription_ key scheme.
        Tuple<string, object[]> descriptionFormat = TextFormatter.GetStringFormat(
            translation, 
            paramsDescription, 
            skill.ParametersLevel);
        
        object[] descriptionParameter = GetLocalizedDescriptionParameters(descriptionFormat.Second);
        
        string result = string.Format(descriptionFormat.First, descriptionParameter);
        
        return result;
    }

    public static string GetLocalizedName(this AttackStat stat)
    {
        // Weapon stats and attack types are kept apart in the Skills table by the WeaponStat and
        // WeaponAttackType prefixes.
        string nameKey = string.Format("WeaponStat{0}", stat);
        string translation = Loc.GetTranslation("Skills", nameKey);

        return translation;
    }

    public static string GetLocalizedName(this AttackType attackType)
    {
        string nameKey = string.Format("WeaponAttackType{0}", attackType);
        string translation = Loc.GetTranslation("Skills", nameKey);

        return translation;
    }

    public static string GetLocalizedName(this SkillClass skillClass)
    {
        string nameKey = string.Format("SkillClass_{0}", skillClass);
        string translation = Loc.GetTranslation("Skills", nameKey);

        return translation;
    }

    public static string GetUpgradeRequirementText(SoldierRank soldierRank)
    {
        string requirementBase = Loc.GetTranslation("PopupSkillInfo", "SkillUpgradeRequirment");
        // Fills slot {0} with the localized rank name; a template that refers to {1} or higher
        // throws FormatException.
        string requirementResult = string.Format(requirementBase, soldierRank.GetLocalizedName());

        return requirementResult;
    }

    public static string GetUnlockRequirementText(SoldierRank soldierRank)
    {
        string requirementBase = Loc.GetTranslation("PopupSkillInfo", "SkillUnlockRequirment");
        // Same filling as the upgrade text, but with the unlock template.
        string requirementResult = string.Format(requirementBase, soldierRank.GetLocalizedName());

        return requirementResult;
    }

    public static string GetLocalizedLevel(int equipmentLevel)
    {
        string levelMask = Loc.GetTranslation("Equipment", "EquipmentLevel");

        // The level number follows the translated label after a space, so label L and level 5 give
        // "L 5".
        return string.Format("{0} {1}", levelMask, equipmentLevel);
    }

    private static object[] GetLocalizedDescriptionParameters(IList<object> descriptionParams)
    {
        var resultDescriptionParams = new List<object>(descriptionParams.Count);

        foreach (object param in descriptionParams)
        {
            // String arguments are looked up as keys in the Skills table and others pass through
            // in place, so argument positions stay aligned with the format string.
            var paramKey = param as string;
            if (paramKey != null)
            {
                resultDescriptionParams.Add(Loc.GetTranslation("Skills", paramKey));
            }
            else
            {
                resultDescriptionParams.Add(param);
            }
        }

        return resultDescriptionParams.ToArray();
    }
}
