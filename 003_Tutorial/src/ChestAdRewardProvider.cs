/*
 * Ad reward provider whose reward is a fixed chest identity taken from configuration. Apply first
 * lets the base class update the daily count and timer, then raises Applied with the chest
 * identity so listeners can grant the chest.
 */
using System;
using Dranera.Troopers.Common;

public class ChestAdRewardProvider : AdRewardProvider
{
    public ChestAdRewardProvider(
        DateTime lastRewardedAt,
        DateTime dayStartedAt,
        int rewardedToday,
        TimeSpan adRewardFrequency,
        int rewardDailyLimit,
        ChestIdentity chestReward)
        : base(lastRewardedAt, dayStartedAt, rewardedToday, adRewardFrequency, rewardDailyLimit)
    {
        ChestReward = chestReward;
    }

    public override AdRewardName AdRewardName
    {
        get
        {
            return AdRewardName.Chest;
        }
    }

    public ChestIdentity ChestReward
    {
        get;
        private set;
    }

    public override void Apply()
    {
        base.Apply();

        OnApplied(new ApplyChestAdRewardEventArgs(AdRewardName, ChestReward));
    }
}
