/*
 * Bundles a mission map's graph, its points, its visualization settings and its interaction
 * objects into one object.
 */
using System.Collections.Generic;

namespace Dranera.Troopers.Common.MissionMap
{
    public sealed class MapData
    {
        public MapGraphData GraphData { get; set; }

        public MapPointsData PointsData { get; set; }

        public MapVisualizationData VisualizationData { get; set; }

        public IEnumerable<InteractionObjectData> InteractionObjectsData { get; set; }
    }
}
