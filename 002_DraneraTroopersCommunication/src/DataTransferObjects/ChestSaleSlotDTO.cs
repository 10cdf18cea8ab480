/*
 * One chest sale slot; FreeChestSaleSlotDTO extends it with a last-supplied time.
 */
using Dranera.Troopers.Common;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class ChestSaleSlotDTO
    {
        public ChestName ChestName { get; set; }

        public ChestTier ChestTier { get; set; }
    }
}
