/*
 * Holds the map's integer width and depth, a default zoom and default position as doubles, and the
 * tiles to draw.
 */
using System.Collections.Generic;

namespace Dranera.Troopers.Common.MissionMap
{
    public sealed class MapVisualizationData
    {
        public int Width { get; set; }

        public int Depth { get; set; }

        public double DefaultZoom { get; set; }

        public double DefaultPositionNormX { get; set; }

        public double DefaultPositionNormY { get; set; }

        public IEnumerable<MapTileVisualizationData> Tiles { get; set; }
    }
}
