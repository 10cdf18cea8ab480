/*
 * Describes an arena opponent by id, name, experience and optional rank, with an avatar soldier
 * signature and soldiers in the same SoldierDTO shape as the player's own army.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class ArenaOpponentDTO
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public int Experience { get; set; }

        public int? CurrentRank { get; set; }

        public int? TotalRanksCount { get; set; }

        public SoldierSignature AvatarSoldierSignature { get; set; }

        public IEnumerable<SoldierDTO> Soldiers { get; set; }
    }
}
