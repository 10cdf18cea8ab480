/*
 * Full soldier state for the army and for arena opponents: identity, rarity, class,
 * specialization, rank, experience, an optional signature skill level, a PvP cooldown timer and
 * equipped items.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class SoldierDTO
    {
        public int Id { get; set; }

        public Rarity Rarity { get; set; }

        public SoldierClass Class { get; set; }

        public SoldierSpecialization Specialization { get; set; }

        public SoldierRank Rank { get; set; }

        public int Experience { get; set; }

        public int? SignatureSkillParametersLevel { get; set; }

        public SimpleTimerDTO PvPCooldownTimer { get; set; }

        public IEnumerable<IInventoryItemIdentity> EquippedItems { get; set; }
    }
}
