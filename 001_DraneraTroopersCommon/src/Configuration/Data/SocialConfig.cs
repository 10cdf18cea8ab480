/*
 * Social settings: lists of VK and Facebook group entries, both created empty, plus gold amounts
 * for joining a group and for connecting.
 */
using System.Collections.Generic;

namespace Dranera.Troopers.Common.Configuration.Data
{
    public class SocialConfig
    {
        public SocialConfig()
        {
            VkGroupsToJoin = new List<string>();
            FacebookGroupsToJoin = new List<string>();
        }

        public IList<string> VkGroupsToJoin { get; private set; }

        public IList<string> FacebookGroupsToJoin { get; private set; }

        public int GroupJoinRewardGold { get; set; }

        public int ConnectRewardGold { get; set; }
    }
}
