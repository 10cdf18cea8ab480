/*
 * A chest slot that also records when its last chest was supplied.
 */
using System;
using Dranera.Troopers.Common;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class FreeChestSaleSlotDTO : ChestSaleSlotDTO
    {
        public DateTime LastChestSuppliedAt { get; set; }
    }
}
