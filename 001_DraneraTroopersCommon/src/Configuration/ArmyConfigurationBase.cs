/*
 * Maps a soldier's rarity and class to the reward for recruiting a duplicate, read from the config
 * stored at construction.
 */
using System.Linq;

using Dranera.Troopers.Common.Configuration.Data;
using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common.Configuration
{
    public abstract class ArmyConfigurationBase : IArmyConfigurationBase
    {
        private readonly ClientGameConfig clientGameConfig;

        protected ArmyConfigurationBase(ClientGameConfig clientGameConfig)
        {
            AssertUtils.NotNull(clientGameConfig, "clientGameConfig");

            this.clientGameConfig = clientGameConfig;
        }

        public virtual PlayerReward GetDuplicateRecruitReward(Rarity soldierRarity, SoldierClass soldierClass)
        {
            // Rarity and class must both match. With several matches the first in list order wins,
            // and no match throws InvalidOperationException.
            return clientGameConfig.DuplicateRecruitRewardsConfig.First(item => item.SoldierRarity == soldierRarity && item.SoldierClass == soldierClass).Reward;
        }
    }
}
