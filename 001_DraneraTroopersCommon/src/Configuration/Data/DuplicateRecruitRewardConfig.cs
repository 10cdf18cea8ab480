/*
 * Maps a soldier rarity and class to the reward given for a duplicate recruit.
 */
namespace Dranera.Troopers.Common.Configuration.Data
{
    public class DuplicateRecruitRewardConfig
    {
        public Rarity SoldierRarity { get; set; }

        public SoldierClass SoldierClass { get; set; }

        public PlayerReward Reward { get; set; }
    }
}
