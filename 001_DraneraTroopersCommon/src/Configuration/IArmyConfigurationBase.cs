/*
 * Looks up the player reward for a duplicate recruit by soldier rarity and class.
 */
using Dranera.Troopers.Common.Configuration.Data;

namespace Dranera.Troopers.Common.Configuration
{
    public interface IArmyConfigurationBase
    {
        PlayerReward GetDuplicateRecruitReward(Rarity soldierRarity, SoldierClass soldierClass);
    }
}
