/*
 * Map point data that also carries a battle identifier string.
 */
namespace Dranera.Troopers.Common.MissionMap
{
    public sealed class BattlePointData: MapPointData
    {
        public string BattleId { get; set; }
    }
}
