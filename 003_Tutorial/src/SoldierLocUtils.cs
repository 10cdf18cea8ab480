/*
 * Maps soldier enums and signatures to translation keys and looks them up through Loc. Keys are
 * the string form of the enum or signature with a fixed prefix or suffix, in the Soldier,
 * SoldierNames or SoldierProfiles tables. Four methods take no argument and read fixed keys.
 */
using Dranera.Troopers.Common;

public static class SoldierLocUtils
{
    public static string GetLocalizedName(this SoldierClass soldierClass)
    {
        // The enum formats as its member name, so a value named X yields the key ClassX; renaming
        // a member changes the key it needs.
        string nameKey = string.Format("Class{0}", soldierClass);

        return Loc.GetTranslation("Soldier", nameKey);
    }

    public static string GetLocalizedName(this SoldierSpecialization soldierSpecialization)
    {
        // Same scheme with a Specialization prefix in the Soldier table.
        string nameKey = string.Format("Specialization{0}", soldierSpecialization);

        return Loc.GetTranslation("Soldier", nameKey);
    }

    public static string GetLocalizedName(this SoldierRank soldierRank)
    {
        // Same scheme with a Rank prefix; SoldierSkillsLocUtils uses this name in its requirement
        // texts.
        string nameKey = string.Format("Rank{0}", soldierRank);

        return Loc.GetTranslation("Soldier", nameKey);
    }

    public static string GetLocalizedName(this SoldierSignature soldierSignature)
    {
        // The signature's full ToString is the key, with no prefix.
        return Loc.GetTranslation("SoldierNames", soldierSignature.ToString());
    }

    public static string GetLocalizedSpecialization(this SoldierSignature soldierSignature)
    {
        // Uses only Class and Specialization, so signatures sharing both get the same text; class
        // A with specialization B gives A_B_SpecializationDescription.
        string nameKey = string.Format(
            "{0}_{1}_SpecializationDescription",
            soldierSignature.Class,
            soldierSignature.Specialization);

        return Loc.GetTranslation("SoldierProfiles", nameKey);
    }

    public static string GetLocalizedMotto(this SoldierSignature soldierSignature)
    {
        // The signature's ToString forms the prefix here, so these profile keys depend on that
        // string form.
        string nameKey = string.Format("{0}_Motto", soldierSignature);

        return Loc.GetTranslation("SoldierProfiles", nameKey);
    }

    public static string GetLocalizedCharacteristic(this SoldierSignature soldierSignature)
    {
        string nameKey = string.Format("{0}_Characteristic", soldierSignature);

        return Loc.GetTranslation("SoldierProfiles", nameKey);
    }

    public static string GetLocalizedBattleExperience(this SoldierSignature soldierSignature)
    {
        string nameKey = string.Format("{0}_BattleExperience", soldierSignature);

        return Loc.GetTranslation("SoldierProfiles", nameKey);
    }

    public static string GetLocalizedLevelInRank()
    {
        return Loc.GetTranslation("Soldier", "SoldierLevelInRank");
    }

    public static string GetLocalizedDescription(this SoldierClass soldierClass)
    {
        // This key has a suffix and no prefix, so the description key for a class differs from the
        // ClassX key used for its name.
        string nameKey = string.Format("{0}Description", soldierClass);

        return Loc.GetTranslation("Soldier", nameKey);
    }

    public static string GetLocalizedDescriptionShort(this SoldierClass soldierClass)
    {
        string nameKey = string.Format("{0}ShortDescription", soldierClass);

        return Loc.GetTranslation("Soldier", nameKey);
    }

    public static string GetLocalizedName(this SoldierStat stat)
    {
        // Stat names and stat descriptions share the Soldier table and are kept apart by the
        // SoldierStat and SoldierStatDescription prefixes.
        string nameKey = string.Format("SoldierStat{0}", stat);

        return Loc.GetTranslation("Soldier", nameKey);
    }

    public static string GetLocalizedDescription(this SoldierStat stat)
    {
        string nameKey = string.Format("SoldierStatDescription{0}", stat);

        return Loc.GetTranslation("Soldier", nameKey);
    }

    public static string GetExperienceLocalizedDescription()
    {
        return Loc.GetTranslation("Soldier", "SoldierExperienceDescription");
    }

    public static string GetSummaryPowerLocalizedDescription()
    {
        return Loc.GetTranslation("Soldier", "SoldierSummaryPowerDescription");
    }
}
