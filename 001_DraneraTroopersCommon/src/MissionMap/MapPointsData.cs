/*
 * Lists every map point and gives the ids of the start point and the finish point.
 */
using System.Collections.Generic;

namespace Dranera.Troopers.Common.MissionMap
{
    public sealed class MapPointsData
    {
        public int StartPointId { get; set; }

        public int FinishPointId { get; set; }

        public IEnumerable<MapPointData> AllPoints { get; set; }
    }
}
