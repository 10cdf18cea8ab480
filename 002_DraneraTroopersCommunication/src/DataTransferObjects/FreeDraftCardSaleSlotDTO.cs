/*
 * A draft card slot that also records when its last card was supplied.
 */
using System;
using Dranera.Troopers.Common;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class FreeDraftCardSaleSlotDTO : DraftCardSaleSlotDTO
    {
        public DateTime LastDraftCardSuppliedAt { get; set; }
    }
}
