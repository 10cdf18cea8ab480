/*
 * Reads shop settings: a global gold offer multiplier and, for each offer id, the reward and price
 * of the matching offer in the shop's offer list.
 */
using System.Linq;

using Dranera.Troopers.Common.Configuration.Data;
using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common.Configuration
{
    public abstract class OfferConfigurationBase : IOfferConfigurationBase
    {
        private readonly ClientGameConfig clientGameConfig;

        protected OfferConfigurationBase(ClientGameConfig clientGameConfig)
        {
            AssertUtils.NotNull(clientGameConfig, "clientGameConfig");

            this.clientGameConfig = clientGameConfig;
        }

        public double GoldOfferMultiplier
        {
            get { return clientGameConfig.ShopConfig.GoldOfferMultiplier; }
        }

        public PlayerReward GetReward(string configurationId)
        {
            // The id is asserted non-empty before the lookup, and GetPrice does the same.
            AssertUtils.NotEmpty(configurationId, "configurationId");

            return GetOfferConfig(configurationId).Reward;
        }

        public Price GetPrice(string configurationId)
        {
            AssertUtils.NotEmpty(configurationId, "configurationId");

            return GetOfferConfig(configurationId).Price;
        }

        /// <summary>
        /// Shared by GetReward and GetPrice and open to subclasses. It compares ids with ordinal
        /// string equality and throws InvalidOperationException when no offer has the id.
        /// </summary>
        protected OfferConfig GetOfferConfig(string configurationId)
        {
            return clientGameConfig.ShopConfig.OffersConfig.First(item => item.Id == configurationId);
        }
    }
}
