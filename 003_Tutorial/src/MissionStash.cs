/*
 * Keeps the mission's stash of collected rewards and raises ContentsChanged whenever the stash is
 * replaced from the server or added to locally. As a reward source, it adds any reward applied to
 * it to the stash.
 */
using System;
using System.Linq;
using Dranera.Troopers.Common;

public sealed class MissionStash : IMissionStash, IApplicableRewardSource
{
    private Stash stash;

    public event Action ContentsChanged;

    public PlayerReward Contents
    {
        // With no stash yet, each read returns a new empty reward rather than null.
        get { return this.stash != null ? this.stash.Reward : new PlayerReward(); }
    }

    public int ItemsCount
    {
        get { return Contents.InventoryItems.Sum(item => item.ItemsCount); }
    }

    public DateTime LastUpdateTimeStamp { get; private set; }

    public void ApplyReward(PlayerReward reward)
    {
        this.AddReward(reward);
    }

    public void UpdateStash(Stash stash)
    {
        this.stash = stash;
        // Only a server replacement moves the timestamp; local additions through AddReward do not.
        this.LastUpdateTimeStamp = ServerTime.UtcNow;
        OnContentsChanged();
    }

    /// <summary>
    /// Before any UpdateStash (an instant completion's stash) this starts an empty stash. Unlike
    /// UpdateStash, it does not touch LastUpdateTimeStamp.
    /// </summary>
    public void AddReward(PlayerReward reward)
    {
        if (this.stash == null)
        {
            this.stash = new Stash();
        }

        this.stash.AddReward(reward);
        OnContentsChanged();
    }

    public PlayerReward GetNotStashReward(PlayerReward reward)
    {
        // Both methods use static Stash helpers, so the result depends only on the given reward
        // and not on the current contents.
        return Stash.GetNotStashReward(reward);
    }

    public PlayerReward GetStashReward(PlayerReward reward)
    {
        return Stash.GetStashReward(reward);
    }

    private void OnContentsChanged()
    {
        Action handler = this.ContentsChanged;
        if (handler != null)
        {
            handler();
        }
    }
}
