/*
 * Wraps the collection of per-reward ad states that PlayerDTO exposes as AdRewards.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class AdRewardsDTO
    {
        public IEnumerable<AdRewardDTO> Rewards { get; set; }
    }
}
