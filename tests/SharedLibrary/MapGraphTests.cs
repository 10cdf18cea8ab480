/*
 * Builds one small tile graph from MapGraphData and checks MapGraphController's route search, path
 * validation and neighbour lookup on it. Links work in both directions whichever way they are
 * stored, and routes take the fewest links. A returned route lists the tiles after the start, up
 * to and including the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common.MissionMap;
using Xunit;

namespace Troopers.Tests.SharedLibrary
{
    /// <summary>
    /// L4: the mission map's graph of tiles, its routes and their checks.
    /// </summary>
    public class MapGraphTests
    {
        // 1 - 2 - 3 - 4, and 1 - 5 - 4; tile 6 stands alone. Edges 3-2 and 4-3 are stored backwards.
        private static MapGraphController CreateMap()
        {
            return new MapGraphController(new MapGraphData
            {
                Vertexes = new List<int> { 1, 2, 3, 4, 5, 6 },
                Edges = new List<EdgeData>
                {
                    new EdgeData { SourceVertexId = 1, TargetVertexId = 2 },
                    new EdgeData { SourceVertexId = 3, TargetVertexId = 2 },
                    new EdgeData { SourceVertexId = 4, TargetVertexId = 3 },
                    new EdgeData { SourceVertexId = 1, TargetVertexId = 5 },
                    new EdgeData { SourceVertexId = 5, TargetVertexId = 4 },
                }
            });
        }

        [Fact]
        public void RouteFollowsTheFewestLinksOverEdgesStoredInEitherDirection()
        {
            MapGraphController map = CreateMap();

            // The route uses the edge stored as 3 → 2 in the other direction, and it leaves out
            // the start tile 1.
            Assert.Equal(new[] { 2, 3 }, map.GetPathVertexes(1, 3));
            // 1-5-4 takes two links against three for 1-2-3-4, so the shorter route wins.
            Assert.Equal(new[] { 5, 4 }, map.GetPathVertexes(1, 4));
            Assert.Equal(new[] { 2, 1 }, map.GetPathVertexes(3, 1));
        }

        [Fact]
        public void UnreachableTileGivesNoRouteAndUnknownTileThrows()
        {
            MapGraphController map = CreateMap();

            Assert.Empty(map.GetPathVertexes(1, 6));
            // A route from a tile to itself has no steps, so it is empty.
            Assert.Empty(map.GetPathVertexes(1, 1));
            // Tile 99 is not in the graph, which throws rather than giving an empty route.
            Assert.Throws<InvalidOperationException>(() => map.GetPathVertexes(1, 99));
        }

        [Fact]
        public void PathIsValidOnlyWhenEachStepIsALink()
        {
            MapGraphController map = CreateMap();

            Assert.True(map.IsPathValid(new[] { 4, 3, 2, 1 }));
            Assert.False(map.IsPathValid(new[] { 1, 3 }));
            Assert.False(map.IsPathValid(new[] { 1, 6 }));
            // An empty sequence is not a valid path.
            Assert.False(map.IsPathValid(new int[0]));
            // The neighbours come in no promised order, so they are sorted before comparing.
            Assert.Equal(new[] { 2, 5 }, map.GetAdjacentVertexes(1).OrderBy(id => id));
        }
    }
}
