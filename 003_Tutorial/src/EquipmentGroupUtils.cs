/*
 * Extension methods that turn an equipment group or its identity into display data: a sprite name,
 * a summary string and three background colors. Each switches on the identity's GroupType and
 * casts to the matching identity class, so a GroupType must agree with the concrete class.
 * Unhandled group types log an error and fall back to an empty name or the common rarity color.
 */
using Dranera.Troopers.Common;
using UnityEngine;

public static class EquipmentGroupUtils
{
    #region Public methods

    public static string GetSpriteName( this EquipmentGroup group ) {
        return GetSpriteName( group.Identity );
    }

    /// <summary>
    /// Item-identity groups show a level through the helper below; class, set and other groups show
    /// the formatted item count.
    /// </summary>
    public static string GetSummaryInfo( this EquipmentGroup group ) {
        EquipmentGroupIdentity groupIdentity = group.Identity;
        switch ( groupIdentity.GroupType ) {
            case EquipmentGroupType.EquipmentItemIdentity:
                return GetEquipmentIdentitySammaryInfo ( (EquipmentItemGroupIdentity)groupIdentity, group.ItemsCount );
            default:
                return InventoryLocUtils.GetItemsCountFormatted( group.ItemsCount );
        }
    }

    /// <summary>
    /// Serves both the group overload above and direct calls with filter identities. The default
    /// branch covers Any and every other unlisted type, returning an empty name after logging.
    /// </summary>
    public static string GetSpriteName( this EquipmentGroupIdentity groupIdentity ) {
        switch ( groupIdentity.GroupType ) {
            case EquipmentGroupType.EquipmentItemIdentity:
                return GetEquipmentIdentityFilterSprite( ( EquipmentItemGroupIdentity ) groupIdentity );
            case EquipmentGroupType.EquipmentClass:
                return GetEquipmentClassFilterSprite( ( EquipmentClassGroupIdentity ) groupIdentity );
            case EquipmentGroupType.EquipmentSetName:
                return GetEquipmentSetNameFilterSprite( ( EquipmentSetGroupIdentity ) groupIdentity );
            default:
                Logger.LogError(
                    string.Format( "Picture name mapping to soldier equipment group {0} is not implemented.", groupIdentity.GetType().Name ),
                    "UNGROUPED" );
                return string.Empty;
        }
    }

    public static Color GetBackgroundColor( this EquipmentGroup equipmentGroup )
    {
        EquipmentGroupIdentity groupIdentity = equipmentGroup.Identity;
        switch ( groupIdentity.GroupType )
        {
            // Single-item groups take the color of that item's rarity, while class and set groups
            // share the common rarity color.
            case EquipmentGroupType.EquipmentItemIdentity:
                EquipmentItemGroupIdentity equipmentItemGroupIdentity = ( EquipmentItemGroupIdentity ) groupIdentity;
                return RarityUtils.GetColor( equipmentItemGroupIdentity.ItemIdentity.ItemRarity );
            case EquipmentGroupType.EquipmentClass:
            case EquipmentGroupType.EquipmentSetName:
                return Constants.Colors.Inventory.RarityCommon;
            default:
                Logger.LogError(
                    string.Format("No dark color specified for equipment group {0}.", equipmentGroup.Identity.GetType().Name),
                    "UNGROUPED");
                return Constants.Colors.Inventory.RarityCommon;
        }
    }

    public static Color GetBackgroundHighlightedColor(this EquipmentGroup equipmentGroup)
    {
        EquipmentGroupIdentity groupIdentity = equipmentGroup.Identity;
        // Only class and set groups get a distinct highlight. Item groups reuse their normal
        // color, and unknown types reach GetBackgroundColor, which logs the error there.
        switch (groupIdentity.GroupType)
        {
            case EquipmentGroupType.EquipmentClass:
            case EquipmentGroupType.EquipmentSetName:
                return Constants.Colors.Equipment.EquipmentClassGroupHighlightedColor;
            default:
                return GetBackgroundColor(equipmentGroup);
        }
    }

    public static Color GetInfoBackgroundColor( this EquipmentGroup equipmentGroup )
    {
        EquipmentGroupIdentity groupIdentity = equipmentGroup.Identity;
        // Dark counterpart of the background: a rarity-based dark color for item groups and a
        // shared dark class color for class and set groups.
        switch ( groupIdentity.GroupType )
        {
            case EquipmentGroupType.EquipmentItemIdentity:
                EquipmentItemGroupIdentity equipmentItemGroupIdentity = ( EquipmentItemGroupIdentity ) groupIdentity;
                return RarityUtils.GetInventoryColorDark( equipmentItemGroupIdentity.ItemIdentity.ItemRarity );
            case EquipmentGroupType.EquipmentClass:
            case EquipmentGroupType.EquipmentSetName:
                return Constants.Colors.Equipment.EquipmentClassGroupColorDark;
            default:
                Logger.LogError(
                    string.Format("No dark color specified for equipment group {0}.", equipmentGroup.Identity.GetType().Name),
                    "UNGROUPED");
                return Constants.Colors.Inventory.RarityCommonDark;
        }
    }

    #endregion

    #region Service methods

    private static string GetEquipmentIdentitySammaryInfo( EquipmentItemGroupIdentity equipmentItemGroupIdentity, int itemsCount )
    {
        // Level 0 items show the count instead of a level, in line with level 0 items being kept
        // in one group by EquipmentGrouping. Higher levels show ItemLevel plus one, so ItemLevel 2
        // is displayed as level 3.
        if ( equipmentItemGroupIdentity.ItemIdentity.ItemLevel == 0 ) {
            return InventoryLocUtils.GetItemsCountFormatted( itemsCount );
        }
        // levels are counted from 0, so add one to the displayed level
        return SoldierSkillsLocUtils.GetLocalizedLevel( equipmentItemGroupIdentity.ItemIdentity.ItemLevel + 1 );
    }

    private static string GetEquipmentIdentityFilterSprite( EquipmentItemGroupIdentity equipmentItemGroupIdentity ) {
        return EquipmentUtils.GetSpriteName( equipmentItemGroupIdentity.ItemIdentity.ItemName );
    }

    private static string GetEquipmentClassFilterSprite( EquipmentClassGroupIdentity classGroupIdentity ) {
        EquipmentItemClass itemClass = classGroupIdentity.EquipmentItemClass;
        return EquipmentUtils.GetSpriteName( itemClass );
    }

    /// <summary>
    /// Set groups use a filter-specific sprite lookup rather than the per-item sprite name used for
    /// item and class groups.
    /// </summary>
    private static string GetEquipmentSetNameFilterSprite( EquipmentSetGroupIdentity setGroupIdentity ) {
        EquipmentSetName equipmentItemSetName = setGroupIdentity.SetName;
        return EquipmentUtils.GetEquipmentFilterSpriteName( equipmentItemSetName );
    }

    #endregion
}
