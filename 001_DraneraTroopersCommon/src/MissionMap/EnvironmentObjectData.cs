/*
 * Holds a prefab id, width and depth offsets as doubles, and an integer layer for one environment
 * object.
 */
namespace Dranera.Troopers.Common.MissionMap
{
    public sealed class EnvironmentObjectData
    {
        public string PrefabId { get; set; }

        public double WidthOffsetNorm { get; set; }

        public double DepthOffsetNorm { get; set; }

        public int Layer { get; set; }
    }
}
