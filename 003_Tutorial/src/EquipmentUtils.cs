/*
 * Builds sprite names by appending an enum value's name to a prefix for each kind of sprite.
 */
using Dranera.Troopers.Common;

/// <summary>
/// Sprite names of equipment items, equipment classes and the equipment set filters.
/// </summary>
public static class EquipmentUtils
{
    private const string EQUIPMENT_ITEM_ICON_NAME_PREFIX = "Equipment";
    private const string EQUIPMENT_CLASS_ICON_NAME_PREFIX = "EquipmentClass";
    private const string EQUIPMENT_SET_FILTER_ICON_NAME_PREFIX = "EquipmentSet";

    public static string GetSpriteName(this EquipmentItemName itemName)
    {
        // Concatenation uses the enum's ToString, which gives the member name, or the number for
        // an undefined value, so an item value X yields "EquipmentX".
        return EQUIPMENT_ITEM_ICON_NAME_PREFIX + itemName;
    }

    public static string GetSpriteName(this EquipmentItemClass itemClass)
    {
        return EQUIPMENT_CLASS_ICON_NAME_PREFIX + itemClass;
    }

    public static string GetEquipmentFilterSpriteName(this EquipmentSetName setName)
    {
        return EQUIPMENT_SET_FILTER_ICON_NAME_PREFIX + setName;
    }
}
