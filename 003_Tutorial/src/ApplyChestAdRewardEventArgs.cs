/*
 * Ad reward event data that also carries the identity of the chest to grant.
 */
using Dranera.Troopers.Common;

public class ApplyChestAdRewardEventArgs : ApplyAdRewardEventArgs
{
    public ApplyChestAdRewardEventArgs(AdRewardName adRewardName, ChestIdentity chestIdentity)
        : base(adRewardName)
    {
        ChestIdentity = chestIdentity;
    }

    public ChestIdentity ChestIdentity { get; private set; }
}
