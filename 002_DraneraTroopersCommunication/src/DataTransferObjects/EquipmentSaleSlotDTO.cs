/*
 * One equipment sale slot giving the item and rarity with its Capacity and SuppliedCount counts.
 */
using Dranera.Troopers.Common;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class EquipmentSaleSlotDTO
    {
        public EquipmentItemName EquipmentItemName { get; set; }

        public Rarity Rarity { get; set; }

        public int Capacity { get; set; }

        public int SuppliedCount { get; set; }
    }
}
