/*
 * Reads training values from the TrainingConfig part of a ClientGameConfig given at construction:
 * the special badge experience multiplier and, per badge rarity, the cash price and experience
 * amount.
 */
using System.Linq;

using Dranera.Troopers.Common.Configuration.Data;
using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common.Configuration
{
    public abstract class TrainingConfigurationBase : ITrainingConfigurationBase
    {
        private readonly ClientGameConfig clientGameConfig;

        protected TrainingConfigurationBase(ClientGameConfig clientGameConfig)
        {
            AssertUtils.NotNull(clientGameConfig, "clientGameConfig");

            this.clientGameConfig = clientGameConfig;
        }

        public double SpecialTrainingBadgeExperienceMultiplier
        {
            get
            {
                return clientGameConfig.TrainingConfig.SpecialBadgeExperienceMultiplier;
            }
        }

        /// <summary>
        /// Both per-rarity getters take the first badge entry with this rarity, so later duplicates
        /// are ignored and a missing rarity makes First throw InvalidOperationException.
        /// </summary>
        public virtual int GetTrainingPriceCash(Rarity badgeRarity)
        {
            return
                clientGameConfig.TrainingConfig.TrainingBadgesConfig
                    .First(item => item.Rarity == badgeRarity)
                    .PriceCash;
        }

        public virtual int GetTrainingExperienceAmount(Rarity badgeRarity)
        {
            return
                clientGameConfig.TrainingConfig.TrainingBadgesConfig
                    .First(item => item.Rarity == badgeRarity)
                    .ExperienceAmount;
        }
    }
}
