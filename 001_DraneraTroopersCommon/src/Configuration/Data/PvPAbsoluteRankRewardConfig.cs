/*
 * Gives the reward for one absolute rank position.
 */
namespace Dranera.Troopers.Common.Configuration.Data
{
    public class PvPAbsoluteRankRewardConfig
    {
        public int Position { get; set; }

        public PlayerReward Reward { get; set; }
    }
}
