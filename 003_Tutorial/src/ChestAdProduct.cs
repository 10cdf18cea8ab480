/*
 * An ad product whose reward is a chest. It passes Chest contents to AdProduct and reads the chest
 * name by casting the stored provider back to ChestAdRewardProvider.
 */
using Dranera.Troopers.Common;

public class ChestAdProduct : AdProduct
{
    public ChestAdProduct(
        IAdvertisementComponent advertisementComponent, 
        ChestAdRewardProvider chestAdRewardProvider, 
        RewardedVideoCollection rewardedVideoCollection,
        ShopProductNewArrivalMarker newArrivalMarker)
        : base(advertisementComponent, ShopProductContents.Chest, chestAdRewardProvider, rewardedVideoCollection, newArrivalMarker)
    {
    }

    public ChestName ChestName
    {
        get
        {
            return this.ChestAdRewardProvider.ChestReward.ChestName;
        }
    }

    /// <summary>
    /// The cast holds because the constructor accepts only a ChestAdRewardProvider.
    /// </summary>
    private ChestAdRewardProvider ChestAdRewardProvider
    {
        get { return (ChestAdRewardProvider)this.AdRewardProvider; }
    }
}
