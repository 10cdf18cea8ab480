/*
 * The equipment sale slots plus one timer for the whole sale.
 */
using System.Collections.Generic;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class EquipmentSaleProgressDTO
    {
        public IEnumerable<EquipmentSaleSlotDTO> Slots { get; set; }

        public SimpleTimerDTO Timer { get; set; }
    }
}
