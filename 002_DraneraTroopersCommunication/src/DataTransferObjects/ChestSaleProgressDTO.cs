/*
 * Lists the chest sale slots, each a chest name and tier.
 */
using System.Collections.Generic;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class ChestSaleProgressDTO
    {
        public IEnumerable<ChestSaleSlotDTO> Slots  { get; set; }
    }
}
