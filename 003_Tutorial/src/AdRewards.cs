/*
 * Keeps the latest ad reward list and answers whether a named reward's ad can be shown now, by
 * comparing that reward's next-available time with server time.
 */
using System.Collections;
using System.Collections.Generic;
using Dranera.Troopers.Common;

public sealed class  AdRewards 
{
    private IEnumerable<AdRewardData> advertisementRewards;

    public void Store(IEnumerable<AdRewardData> adRewards)
    {
        advertisementRewards = adRewards;
    }

    /// <summary>
    /// The first entry with a matching name decides. If nothing was stored or no entry matches, the
    /// answer is false.
    /// </summary>
    public bool IsAdAvailable(AdRewardName rewardName)
    {
        if (advertisementRewards == null)
        {
            return false;
        }

        foreach (AdRewardData adRewardData in advertisementRewards)
        {
            if (adRewardData.Name == rewardName)
            {
                return ServerTime.UtcNow >= adRewardData.NextAvailableAt;
            }
        }

        return false;
    }
}
