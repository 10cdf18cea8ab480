using Dranera.Troopers.Common;

/// <summary>
/// Names of the equipment items and classes.
/// </summary>
public static class EquipmentLocUtils
{
    public static string GetLocalizedName(this EquipmentItemName itemName)
    {
        return Loc.GetTranslation("Equipment", itemName.ToString());
    }

    public static string GetLocalizedName(this EquipmentItemClass itemClass)
    {
        return Loc.GetTranslation("Equipment", string.Format("Class{0}", itemClass));
    }
}
