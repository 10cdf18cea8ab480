/*
 * Links a source vertex id to a target vertex id in the map graph.
 */
namespace Dranera.Troopers.Common.MissionMap
{
    public sealed class EdgeData
    {
        public int SourceVertexId { get; set; }

        public int TargetVertexId { get; set; }
    }
}
