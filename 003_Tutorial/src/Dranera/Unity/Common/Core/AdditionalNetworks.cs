using System.Collections.Generic;

namespace Dranera.Unity.Common.Core
{
    /// <summary>
    /// A social network that is offered only in the listed countries (two-letter codes).
    /// </summary>
    public sealed class AdditionalNetworks
    {
        public AdditionalNetworks()
        {
            Countries = new List<string>();
        }

        public SocialNetworkName SocialNetworkName { get; set; }

        public List<string> Countries { get; set; }
    }
}
