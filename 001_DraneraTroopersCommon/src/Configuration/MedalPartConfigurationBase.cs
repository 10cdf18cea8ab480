/*
 * Reports how many medal parts are needed to assemble a medal of a given tier. Basic, alpha and
 * special parts each have their own tier table inside the config's medal parts section.
 */
using System.Linq;

using Dranera.Troopers.Common.Configuration.Data;
using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common.Configuration
{
    public abstract class MedalPartConfigurationBase : IMedalPartConfigurationBase
    {
        private readonly ClientGameConfig clientGameConfig;

        protected MedalPartConfigurationBase(ClientGameConfig clientGameConfig)
        {
            AssertUtils.NotNull(clientGameConfig, "clientGameConfig");

            this.clientGameConfig = clientGameConfig;
        }

        public int GetBasicMedalPartsAssembleCount(MedalTier tier)
        {
            // Each of the three lookups takes the first entry whose Tier matches, and a tier
            // missing from that table throws InvalidOperationException.
            return clientGameConfig.MedalPartsConfig.BasicMedalPartsAssemblyConfig.First(config => config.Tier == tier).Count;
        }

        public int GetAlphaMedalPartsAssembleCount(MedalTier tier)
        {
            return clientGameConfig.MedalPartsConfig.AlphaMedalPartsAssemblyConfig.First(config => config.Tier == tier).Count;
        }

        public int GetSpecialMedalPartsAssembleCount(MedalTier tier)
        {
            return clientGameConfig.MedalPartsConfig.SpecialMedalPartsAssemblyConfig.First(config => config.Tier == tier).Count;
        }
    }
}
