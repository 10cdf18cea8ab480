/*
 * Per-ad-reward lookups for frequency as a TimeSpan and daily limit, plus the chest reward.
 */
using System;

namespace Dranera.Troopers.Common.Configuration
{
    public interface IAdConfigurationBase
    {
        TimeSpan GetAdRewardFrequency(AdRewardName adRewardName);

        int GetDailyRewardsLimit(AdRewardName adRewardName);

        ChestIdentity GetChestReward();
    }
}
