/*
 * Plain id lists that MapGraphController is built from and exports.
 */
using System.Collections.Generic;

namespace Dranera.Troopers.Common.MissionMap
{
    public sealed class MapGraphData
    {
        public IEnumerable<int> Vertexes { get; set; }

        public IEnumerable<EdgeData> Edges { get; set; }
    }
}
