/*
 * Shows one inventory stack of equipment: the item's unique properties, and the stack count
 * formatted by the localization helper.
 */
using Dranera.Troopers.Common;
using Dranera.Utils.ObjectModel.Inventory;
using UnityEngine;

namespace _Project.Code.Assembly_CSharp.Equipment.Inventory
{
    public sealed class EquipmentItemStackView : MonoBehaviour
    {
        [Tooltip("Object responsible for visualization of the unique properties of equipment item."), SerializeField]
        private EquipmentItemUniquenessView uniquenessView;
        [Tooltip("Label responsible for visualization of quantity of equipment items."), SerializeField]
        private UILabel quantityLabel;

        /// <summary>
        /// Only the stack's item and count are read; both serialized references must be assigned.
        /// </summary>
        public void Setup(InventoryItemStack<EquipmentItem> equipmentItemStack)
        {
            uniquenessView.Setup(equipmentItemStack.Item);
            quantityLabel.text = InventoryLocUtils.GetItemsCountFormatted(equipmentItemStack.Count);
        }
    }
}
