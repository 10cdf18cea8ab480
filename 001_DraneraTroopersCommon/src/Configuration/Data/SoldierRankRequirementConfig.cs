/*
 * States the cost of a soldier rank for a given rarity as a cash price plus a list of medal
 * requirements. The list is created empty, so it is never null at first.
 */
using System.Collections.Generic;

namespace Dranera.Troopers.Common.Configuration.Data
{
    using Troopers.Common;

    public class SoldierRankRequirementConfig
    {
        public SoldierRankRequirementConfig()
        {
            MedalRequirements = new List<MedalRequirement>();
        }

        public Rarity SoldierRarity { get; set; }

        public SoldierRank SoldierRank { get; set; }

        public int RequiredPriceCash { get; set; }

        public IList<MedalRequirement> MedalRequirements { get; private set; }
    }
}
