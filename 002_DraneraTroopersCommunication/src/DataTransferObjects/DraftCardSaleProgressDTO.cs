/*
 * Lists the draft card sale slots, each a card and price type.
 */
using System.Collections.Generic;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class DraftCardSaleProgressDTO
    {
        public IEnumerable<DraftCardSaleSlotDTO> Slots { get; set; }
    }
}
