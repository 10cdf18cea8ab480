/*
 * PvP state: one best-rank history record and the per-arena progress list.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class PvPProgressDTO
    {
        public ArenaRanksHistoryDTO RanksHistory { get; set; }

        public IEnumerable<ArenaProgressDTO> Arenas { get; set; }
    }
}
