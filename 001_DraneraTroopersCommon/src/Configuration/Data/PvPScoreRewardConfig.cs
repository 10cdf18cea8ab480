/*
 * Gives the reward granted at one score milestone.
 */
namespace Dranera.Troopers.Common.Configuration.Data
{
    public class PvPScoreRewardConfig
    {
        public int ScoreMilestone { get; set; }

        public PlayerReward Reward { get; set; }
    }
}
