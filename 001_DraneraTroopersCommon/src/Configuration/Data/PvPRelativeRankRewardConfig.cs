/*
 * Gives the reward tied to a relative rank expressed as a percent.
 */
namespace Dranera.Troopers.Common.Configuration.Data
{
    public class PvPRelativeRankRewardConfig
    {
        public int Percent { get; set; }

        public PlayerReward Reward { get; set; }
    }
}
