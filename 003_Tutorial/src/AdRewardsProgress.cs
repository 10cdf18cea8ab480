/*
 * Turns saved ad reward data into provider objects and listens for their Applied events to hand
 * out rewards. Update detaches the old providers' handlers, rebuilds the list from the data, then
 * raises Updated. When a chest provider applies, a Chest built from its identity goes into the
 * player's inventory and ApplySucceeded fires. Only chest rewards are handled: unknown names throw
 * while building and are logged when applied.
 */
using System;
using System.Collections.Generic;
using Dranera.Troopers.Common;

public class AdRewardsProgress
{
    private AdRewardsConfiguration configuration;
    private readonly IInventoryAccess<IInventoryItem> playerInventory;
    private IEnumerable<AdRewardProvider> adRewardProviders;

    public AdRewardsProgress(AdRewardsConfiguration configuration, IInventoryAccess<IInventoryItem> playerInventory)
    {
        this.configuration = configuration;
        this.playerInventory = playerInventory;
    }

    public IEnumerable<AdRewardProvider> AdRewardProviders
    {
        get
        {
            return adRewardProviders;
        }
    }

    public event Action ApplySucceeded;

    public event Action Updated;

    public void Update(AdRewardsData adRewardsData)
    {
        // The list is null before the first Update, so there are no handlers to detach yet.
        if (adRewardProviders != null)
        {
            RemoveAdRewardsEventHandlers();
        }

        adRewardProviders = CreateAdRewardProviders(adRewardsData.AdRewards);

        OnUpdated();
    }

    private IEnumerable<AdRewardProvider> CreateAdRewardProviders(IEnumerable<AdRewardData> adRewards)
    {
        var result = new List<AdRewardProvider>();

        foreach (var adReward in adRewards)
        {
            switch (adReward.Name)
            {
                case AdRewardName.Chest:
                    var adRewardProvider = CreateChestAdRewardProvider(adReward);
                    adRewardProvider.Applied += AdRewardProvider_Applied;
                    result.Add(adRewardProvider);
                    break;
                default:
                    // Any name other than Chest throws, so one unknown entry stops Update before
                    // the list is replaced.
                    throw new InvalidOperationException(string.Format("Cant create ad reward with name {0}", adReward.Name));
            }
        }

        return result;
    }

    private void RemoveAdRewardsEventHandlers()
    {
        foreach (var adRewardProvider in adRewardProviders)
        {
            adRewardProvider.Applied -= AdRewardProvider_Applied;
        }
    }

    /// <summary>
    /// Frequency and daily limit come from configuration for each reward name. The saved data
    /// supplies the last reward time, the day start and the count used so far.
    /// </summary>
    private ChestAdRewardProvider CreateChestAdRewardProvider(AdRewardData data)
    {
        var adRewardFrequency = configuration.GetAdRewardFrequency(data.Name);
        var dailyRewardsLimit = configuration.GetDailyRewardsLimit(data.Name);
        var chestReward = configuration.GetChestReward();

        return new ChestAdRewardProvider(
            data.LastRewardedAt,
            data.DayStartedAt,
            data.DailyRewardsCount,
            adRewardFrequency,
            dailyRewardsLimit,
            chestReward);
    }

    private void AdRewardProvider_Applied(ApplyAdRewardEventArgs e)
    {
        switch (e.AdRewardName)
        {
            case AdRewardName.Chest:
                // The cast holds because the Chest name is raised by ChestAdRewardProvider with
                // ApplyChestAdRewardEventArgs.
                var chestIdentity = ((ApplyChestAdRewardEventArgs)e).ChestIdentity;
                var chest = new Chest(chestIdentity);
                playerInventory.PutItem(chest);
                OnApplySucceeded();
                break;
            default:
                Logger.LogError(string.Format("Can't handle ad reward applied for name {0}.", e.AdRewardName));
                break;
        }
    }

    private void OnApplySucceeded()
    {
        var handler = ApplySucceeded;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnUpdated()
    {
        var handler = Updated;
        if (handler != null)
        {
            handler();
        }
    }
}
