/*
 * One draft card slot; FreeDraftCardSaleSlotDTO extends it with a last-supplied time.
 */
using Dranera.Troopers.Common;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class DraftCardSaleSlotDTO
    {
        public DraftCardName CardName { get; set; }

        public PriceType CardPriceType { get; set; }
    }
}
