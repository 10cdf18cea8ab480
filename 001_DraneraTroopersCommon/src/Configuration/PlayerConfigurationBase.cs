/*
 * Answers player progression questions by reading a ClientGameConfig supplied once at
 * construction: energy restore interval, level from experience, experience needed for a level, max
 * energy per level and rename price in gold. Lookups by level throw when the config has no entry
 * for that level.
 */
using System;
using System.Linq;

using Dranera.Troopers.Common.Configuration.Data;
using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common.Configuration
{
    public abstract class PlayerConfigurationBase : IPlayerConfigurationBase
    {
        private readonly ClientGameConfig clientGameConfig;

        protected PlayerConfigurationBase(ClientGameConfig clientGameConfig)
        {
            AssertUtils.NotNull(clientGameConfig, "clientGameConfig");

            this.clientGameConfig = clientGameConfig;
        }

        public TimeSpan EnergyUnitRestoreInterval
        {
            get
            {
                return clientGameConfig.EnergyUnitRestoreInterval;
            }
        }

        /// <summary>
        /// Sorts thresholds ascending and takes the last one reached; with thresholds 0, 100, 250
        /// for levels 1 to 3, experience 180 gives level 2. Experience below every threshold makes
        /// Last throw.
        /// </summary>
        public virtual int GetLevel(int experience)
        {
            return
                clientGameConfig.PlayerLevelsConfig
                    .OrderBy(item => item.RequiredExperience)
                    .Last(item => item.RequiredExperience <= experience)
                    .Level;
        }

        public virtual int GetRequiredExperience(int level)
        {
            return
                clientGameConfig.PlayerLevelsConfig.First(item => item.Level == level).RequiredExperience;
        }

        public virtual int GetMaxEnergy(int playerLevel)
        {
            var playerConfig = clientGameConfig.PlayerLevelsConfig.First(pc => pc.Level == playerLevel);

            return playerConfig.MaxEnergy;
        }

        public int GetRenamePriceGold(int renameNumber)
        {
            return clientGameConfig.BasicPricesConfig.GetPlayerRenamePriceGold(renameNumber);
        }
    }
}
