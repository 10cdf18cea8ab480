/*
 * Plain data describing how one map tile is drawn: its grid position by width and depth, a depth
 * offset, the terrain prefab, an optional map point id and environment objects.
 */
using System.Collections.Generic;

namespace Dranera.Troopers.Common.MissionMap
{
    public sealed class MapTileVisualizationData
    {
        public int WidthPosition { get; set; }

        public int DepthPosition { get; set; }

        public double DepthOffset { get; set; }

        /// <summary>
        /// Terrain prefab ID.
        /// </summary>
        public string PrefabId { get; set; }

        public int? MapPointId { get; set; }

        public IEnumerable<EnvironmentObjectData> EnvironmentObjects { get; set; }
    }
}
