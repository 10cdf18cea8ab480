/*
 * Wraps the inventory's slot items as stacks of item identities.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class InventoryDTO
    {
        public IEnumerable<InventoryItemIdentityStack> SlotItems { get; set; }
    }
}
