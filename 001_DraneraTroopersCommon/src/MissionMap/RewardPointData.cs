/*
 * Map point data that also carries a player reward.
 */
namespace Dranera.Troopers.Common.MissionMap
{
    public sealed class RewardPointData: MapPointData
    {
        public PlayerReward Reward { get; set; }
    }
}
