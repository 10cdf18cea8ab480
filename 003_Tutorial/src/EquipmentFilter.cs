/*
 * Single-step equipment filter that holds one group identity and tests an item according to that
 * identity's concrete type. It compares the item's identity, set name or class.
 */
using Dranera.Troopers.Common;
using System;

public sealed class EquipmentFilter : IEquipmentFilter
{
    public EquipmentFilter( EquipmentGroupIdentity groupIdentity ) {
        GroupIdentity = groupIdentity;
    }

    #region Implementation of IEquipmentFilter

    public EquipmentGroupIdentity GroupIdentity { get; private set; }

    /// <summary>
    /// Each branch compares only one item field. Identities of any other type, the all-items
    /// identity among them, match no item, so this returns false for them.
    /// </summary>
    public bool IsMatch( EquipmentItem item ){
        if ( GroupIdentity is EquipmentItemGroupIdentity) {
            var equipmentItemGroupIdentity = (EquipmentItemGroupIdentity) GroupIdentity;
            return equipmentItemGroupIdentity.ItemIdentity.IsIdentical( item.Identity );
        } else if ( GroupIdentity is EquipmentSetGroupIdentity) {
            var setGroupIdentity = (EquipmentSetGroupIdentity) GroupIdentity;
            return setGroupIdentity.SetName == item.SetName;
        } else if ( GroupIdentity is EquipmentClassGroupIdentity) {
            var classGroupIdentity = (EquipmentClassGroupIdentity) GroupIdentity;
            return classGroupIdentity.EquipmentItemClass == item.Class;
        }

        return false;
    }

    #endregion

    #region Overrides of Object

    public override string ToString() {
        return GroupIdentity.ToString();
    }

    #endregion
}
