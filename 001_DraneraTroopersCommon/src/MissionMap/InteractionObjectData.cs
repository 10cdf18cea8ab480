/*
 * Pairs a prefab id with the integer id of a map point.
 */
namespace Dranera.Troopers.Common.MissionMap
{
    public class InteractionObjectData
    {
        public int MapPointId { get; set; }

        public string PrefabId { get; set; }
    }
}
