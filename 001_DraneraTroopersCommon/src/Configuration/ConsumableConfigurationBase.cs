/*
 * Exposes consumable settings from the client game config. Two fixed values come straight from the
 * consumables section, a per-item limit is looked up by item name, and air strike strength and
 * area are looked up by player level.
 */
using System.Linq;

using Dranera.Troopers.Common.Configuration.Data;
using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common.Configuration
{
    public abstract class ConsumableConfigurationBase : IConsumableConfigurationBase
    {
        private readonly ClientGameConfig clientGameConfig;

        protected ConsumableConfigurationBase(ClientGameConfig clientGameConfig)
        {
            AssertUtils.NotNull(clientGameConfig, "clientGameConfig");

            this.clientGameConfig = clientGameConfig;
        }

        public int EnergyIncreaseAmount
        {
            get { return clientGameConfig.ConsumablesConfig.EnergyIncreaseAmount; }
        }

        public double ReviveMaxHealthPercent
        {
            get { return clientGameConfig.ConsumablesConfig.ReviveMaxHealthPercent; }
        }

        public virtual int GetItemLimit(ConsumableItemName itemName)
        {
            return clientGameConfig.ConsumablesConfig.ConsumableItemsConfig.First(item => item.ItemName == itemName).ItemLimit;
        }

        /// <summary>
        /// The player level must appear exactly as a Level value in the level table. There is no
        /// fallback to a nearby level, so an unlisted level throws InvalidOperationException from
        /// First.
        /// </summary>
        public virtual double GetAirStrikeAttackFactor(int playerLevel)
        {
            return clientGameConfig.PlayerLevelsConfig.First(item => item.Level == playerLevel).AirStrikeAttackFactor;
        }

        public virtual int GetAirStrikeDamageArea(int playerLevel)
        {
            return clientGameConfig.PlayerLevelsConfig.First(item => item.Level == playerLevel).AirStrikeDamageArea;
        }
    }
}
