/*
 * Campaign settings for one difficulty: discovery and completion rewards, energy needed per step,
 * the minimum level required, and the allowed range of soldier rarity.
 */
namespace Dranera.Troopers.Common.Configuration.Data
{
    public class ClientCampaignDifficultyConfig
    {
        public Difficulty Difficulty { get; set; }

        public PlayerReward FullDiscoveryReward { get; set; }

        public PlayerReward CompletionReward { get; set; }

        public int EnergyPerStepRequired { get; set; }

        public int MinLevelRequired { get; set; }

        public Rarity MinSoldierRarity { get; set; }

        public Rarity MaxSoldierRarity { get; set; }
    }
}
