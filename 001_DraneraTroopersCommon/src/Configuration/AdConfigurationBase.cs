/*
 * Answers ad reward questions by finding the entry with the requested name in the client game
 * config's ad reward list. Every lookup uses First, so a name missing from that list throws
 * InvalidOperationException rather than returning a default.
 */
using System;
using System.Linq;

using Dranera.Troopers.Common.Configuration.Data;
using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common.Configuration
{
    public abstract class AdConfigurationBase : IAdConfigurationBase
    {
        private readonly ClientGameConfig clientGameConfig;

        protected AdConfigurationBase(ClientGameConfig clientGameConfig)
        {
            AssertUtils.NotNull(clientGameConfig, "clientGameConfig");

            this.clientGameConfig = clientGameConfig;
        }

        public virtual TimeSpan GetAdRewardFrequency(AdRewardName adRewardName)
        {
            return clientGameConfig.AdRewardsConfig.First(item => item.Name == adRewardName).Frequency;
        }

        public virtual int GetDailyRewardsLimit(AdRewardName adRewardName)
        {
            return clientGameConfig.AdRewardsConfig.First(item => item.Name == adRewardName).DailyRewardsLimit;
        }

        public virtual ChestIdentity GetChestReward()
        {
            // The Chest entry is cast to InventoryItemAdRewardConfig and its item to
            // ChestIdentity, so any other entry type for Chest throws InvalidCastException.
            return (ChestIdentity)((InventoryItemAdRewardConfig)clientGameConfig.AdRewardsConfig.First(item => item.Name == AdRewardName.Chest)).InventoryItem;
        }
    }
}
