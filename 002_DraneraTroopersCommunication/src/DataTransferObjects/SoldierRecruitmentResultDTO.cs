/*
 * Result of one recruitment: the soldier's id, rarity, class and specialization, with a Count.
 */
using Dranera.Troopers.Common;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class SoldierRecruitmentResultDTO
    {
        public int Id { get; set; }

        public Rarity Rarity { get; set; }

        public SoldierClass Class { get; set; }

        public SoldierSpecialization Specialization { get; set; }

        public int Count { get; set; }
    }
}
