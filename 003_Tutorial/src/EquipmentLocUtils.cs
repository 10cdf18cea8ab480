using Dranera.Troopers.Common;

/// <summary>
/// Texts of the equipment: names, classes and levels.
/// </summary>
public static class EquipmentLocUtils
{
    public static string GetLocalizedLevel(int equipmentLevel)
    {
        return SoldierSkillsLocUtils.GetLocalizedLevel(equipmentLevel);
    }

    public static string GetLocalizedName(this EquipmentItemName itemName)
    {
        return Loc.GetTranslation("Equipment", itemName.ToString());
    }

    public static string GetLocalizedName(this EquipmentItemClass itemClass)
    {
        return Loc.GetTranslation("Equipment", string.Format("Class{0}", itemClass));
    }
}
