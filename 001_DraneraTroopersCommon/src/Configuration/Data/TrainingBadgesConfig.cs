/*
 * Training badge settings. Each TrainingBadgeConfig gives a rarity's cash price and experience
 * amount, and TrainingConfig holds those badges in a list created empty plus a special badge
 * experience multiplier.
 */
using System.Collections.Generic;

namespace Dranera.Troopers.Common.Configuration.Data
{
    public class TrainingBadgeConfig
    {
        public Rarity Rarity { get; set; }

        public int PriceCash { get; set; }

        public int ExperienceAmount { get; set; }
    }

    public class TrainingConfig
    {
        public TrainingConfig()
        {
            TrainingBadgesConfig = new List<TrainingBadgeConfig>();
        }

        public double SpecialBadgeExperienceMultiplier { get; set; }

        public IList<TrainingBadgeConfig> TrainingBadgesConfig { get; private set; }
    }
}
