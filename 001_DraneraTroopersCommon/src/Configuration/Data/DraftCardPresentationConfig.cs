/*
 * Describes how a draft card is presented: its name and the recruits it can yield. Each recruit
 * has an optional class and specialization, a rarity and a roll chance.
 */
using System.Collections.Generic;

namespace Dranera.Troopers.Common.Configuration.Data
{
    public sealed class DraftCardPresentationConfig
    {
        public DraftCardPresentationConfig()
        {
            DraftCardRecruitsConfig = new List<DraftCardRecruitPresentationConfig>();
        }

        public DraftCardName Name { get; set; }

        public IList<DraftCardRecruitPresentationConfig> DraftCardRecruitsConfig { get; private set; }
    }

    public class DraftCardRecruitPresentationConfig
    {
        /// <summary>
        /// A null class or specialization leaves that attribute unset for this recruit entry.
        /// </summary>
        public SoldierClass? SoldierClass { get; set; }

        public SoldierSpecialization? SoldierSpecialization { get; set; }

        public Rarity SoldierRarity { get; set; }

        public SoldierRollChance SoldierRollChance { get; set; }
    }
}
