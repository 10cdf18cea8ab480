/*
 * Gives the PvE fighting squad capacity for a player level, taken from the first level table entry
 * whose Level equals it. An unlisted level throws InvalidOperationException.
 */
using System.Linq;

using Dranera.Troopers.Common.Configuration.Data;
using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common.Configuration
{
    public abstract class PvEConfigurationBase : IPvEConfigurationBase
    {
        private readonly ClientGameConfig clientGameConfig;

        protected PvEConfigurationBase(ClientGameConfig clientGameConfig)
        {
            AssertUtils.NotNull(clientGameConfig, "clientGameConfig");

            this.clientGameConfig = clientGameConfig;
        }

        public virtual int GetFightingSquadCapacity(int playerLevel)
        {
            return clientGameConfig.PlayerLevelsConfig.First(item => item.Level == playerLevel).PvEFightingSquadCapacity;
        }
    }
}
