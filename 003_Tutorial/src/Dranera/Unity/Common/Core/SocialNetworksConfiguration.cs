using System.Collections.Generic;

namespace Dranera.Unity.Common.Core
{
    /// <summary>
    /// The social networks on offer: the default ones everywhere, the additional ones in their
    /// countries.
    /// </summary>
    public sealed class SocialNetworksConfiguration
    {
        public SocialNetworksConfiguration()
        {
            DefaultNetworks = new List<SocialNetworkName>();
            AdditionalNetworks = new List<AdditionalNetworks>();
        }

        public List<SocialNetworkName> DefaultNetworks { get; set; }

        public List<AdditionalNetworks> AdditionalNetworks { get; set; }
    }
}
