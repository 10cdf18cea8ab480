/*
 * Holds the map layout and interaction objects it is given and returns them unchanged through the
 * provider interface. It also builds a fixed tile layout by hand. Each tile entry goes through a
 * helper that turns its content prefab ids and offset pairs into environment objects. The helper
 * then packs those objects into tile data with the grid position, depth offset, prefab id and an
 * optional map point id.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common.MissionMap;

public sealed class MissionMapVisualizationDataProvider : IMissionMapVisualizationDataProvider
{
    /// <summary>
    /// Stored by reference with no checks, so a null passed to the constructor is returned as null.
    /// </summary>
    private readonly MapVisualizationData mapVisualizationData;
    /// <summary>
    /// Kept as the same enumerable that was passed in, so a lazy sequence runs again each time a
    /// caller enumerates it.
    /// </summary>
    private readonly IEnumerable<InteractionObjectData> interactionObjectsData;

    public MissionMapVisualizationDataProvider(
        MapVisualizationData mapVisualizationData,
        IEnumerable<InteractionObjectData> interactionObjectsData)
    {
        this.mapVisualizationData = mapVisualizationData;
        this.interactionObjectsData = interactionObjectsData;
    }

    public MapVisualizationData GetMapVisualizationData()
    {
        return mapVisualizationData;
    }

    public IEnumerable<InteractionObjectData> GetInteractionObjectsData()
    {
        return interactionObjectsData;
    }

    /// <summary>
    /// Builds the layout row by row, with y from 0 to 10 and x from 0 to 10, which is why Width and
    /// Depth are 11. Not every cell gets a tile: row 0 lists only x 0 and 6 to 9, row 10 only x 1
    /// to 5, and only row 2 reaches x 10. Row 5 is the only row given a yOffset of 20; every other
    /// row passes 0.
    /// </summary>
    private MapVisualizationData GetPredefinedDebugVisualizationData()
    {
        // Tiles given a nodeId become map points numbered 0 to 27. Ids 0 to 13 form a chain of
        // neighbouring cells from TileStart at (3,8) up to (7,1). Ids 14 to 18 run from (4,5),
        // next to node 3, to (6,3), next to node 11. Ids 19 to 27 run from (2,6), next to node 2,
        // to (4,2). The entries at (2,2) and (7,2) pass 25 and 12 by position after the offsets
        // rather than by name; both still land in nodeId. At (5,2) and (6,2) the content list is
        // empty but one offset pair is given, and that unused pair is ignored.
        List<MapTileVisualizationData> tilesData = new List<MapTileVisualizationData>
        {
            GetDebugMapTileVisualizationData(0, 0, 0, "TilePlain",
                new[] {"JungleRocks"},
                new[] {new[] {0.5f, 0.5f}}),
            GetDebugMapTileVisualizationData(6, 0, 0, "TilePlain",
                new[] {"JungleRocks"},
                new[] {new[] {0.5f, 0.5f}}),
            GetDebugMapTileVisualizationData(7, 0, 0, "TilePlain",
                new[] {"JungleMountain"},
                new[] {new[] {0.5f, 0.5f}}),
            GetDebugMapTileVisualizationData(8, 0, 0, "TilePlain",
                new[] {"JungleRocks"},
                new[] {new[] {0.5f, 0.5f}}),
            GetDebugMapTileVisualizationData(9, 0, 0, "TilePlain",
                new[] {"JungleRocks"},
                new[] {new[] {0.5f, 0.5f}}),
            
            GetDebugMapTileVisualizationData(1, 1, 0, "TilePlain", 
                new [] {"JungleRocks"},
                new[] { new [] {0.5f, 0.5f}}),
            GetDebugMapTileVisualizationData(2, 1, 0, "TilePlain", 
                new [] {"JungleForest"},
                new[] { new[] {0.5f, 0.5f}}),
            GetDebugMapTileVisualizationData(3, 1, 0, "TilePlain", 
                new [] {"JungleForest"},
                new[] { new[] {0.5f, 0.5f}}),
            GetDebugMapTileVisualizationData(4, 1, 0, "TilePlain", 
                new [] {"JungleForest"},
                new[] { new[] {0.5f, 0.5f}}),
            GetDebugMapTileVisualizationData(5, 1, 0, "TilePlain", 
                new [] {"JungleForest"},
                new[] { new[] {0.5f, 0.5f}}),
            GetDebugMapTileVisualizationData(6, 1, 0, "TilePlain", 
                new [] {"JungleMountain"},
                new[] { new[] {0.5f, 0.5f}}),
            GetDebugMapTileVisualizationData(7, 1, 0, "TileStraightRight", 
                new [] {"JungleEnemy"},
                nodeId: 13),
            GetDebugMapTileVisualizationData(8, 1, 0, "TilePlain", 
                new [] {"JungleForest"},
                new[] { new[] {0.5f, 0.5f}}),
            GetDebugMapTileVisualizationData(9, 1, 0, "TilePlain", 
                new [] {"JungleRocks"},
                new[] { new[] {0.5f, 0.5f}}),
            GetDebugMapTileVisualizationData(0, 2, 0, "TilePlain",
                new[] {"JungleForest"},
                new[] {new[] {0.5f, 0.5f}}),
            GetDebugMapTileVisualizationData(1, 2, 0, "TilePlain",
                new[] {"JungleForest"},
                new[] {new[] {0.5f, 0.5f}}),
            GetDebugMapTileVisualizationData(2, 2, 0, "TileTurnDown",
                new[] {"JungleStone"},
                new[] {new[] {0.5f, 0.5f}}, 25),
            GetDebugMapTileVisualizationData(3, 2, 0, "TileStraightLeft", new string[] { },
                nodeId: 26),
            GetDebugMapTileVisualizationData(4, 2, 0, "TileStraightLeft",
                new[] {"JungleStone", "JungleChest"},
                new[] {new[] {0.1f, 0.9f}, new[] {0.5f, 0.5f}},
                nodeId: 27),
            GetDebugMapTileVisualizationData(5, 2, 0, "TilePlain", new string[] { },
                new[] {new[] {0.5f, 0.5f}}),
            GetDebugMapTileVisualizationData(6, 2, 0, "TilePlain", new string[] { },
                new[] {new[] {0.5f, 0.5f}}),
            GetDebugMapTileVisualizationData(7, 2, 0, "TileStraightRight", new string[] { }, 
                new[] {new[] {0.5f, 0.5f}},12),
            GetDebugMapTileVisualizationData(8, 2, 0, "TilePlain", 
                new [] {"JungleForest"}),
            GetDebugMapTileVisualizationData(9, 2, 0, "TilePlain", 
                new [] {"JungleRocks"}),
            GetDebugMapTileVisualizationData(10, 2, 0, "TilePlain", 
                new [] {"JungleMountain"}),
            GetDebugMapTileVisualizationData(0, 3, 0, "TilePlain", 
                new [] {"JungleForest"}),
            GetDebugMapTileVisualizationData(1, 3, 0, "TileTurnDown", new string[] {},
                nodeId: 23),
            GetDebugMapTileVisualizationData(2, 3, 0, "TileTurnUp", 
                new [] {"JungleEnemy"},
                nodeId: 24),
            GetDebugMapTileVisualizationData(3, 3, 0, "TilePlain",
                new [] {"JungleStone"},
                new[] { new[] {0.5f, 0.5f}}),
            GetDebugMapTileVisualizationData(4, 3, 0, "TilePlain", new string[] { }),
            GetDebugMapTileVisualizationData(5, 3, 0, "TileTurnDown", new string[] { },
                nodeId: 17),
            GetDebugMapTileVisualizationData(6, 3, 0, "TileStraightLeft", 
                new [] {"JungleEnemy"},
                nodeId: 18),
            GetDebugMapTileVisualizationData(7, 3, 0, "TileTCrossUpRight", 
                new [] {"JungleChest"},
                nodeId: 11),
            GetDebugMapTileVisualizationData(8, 3, 0, "TileTurnLeft", 
                new [] {"JungleEnemy"},
                nodeId: 10),
            GetDebugMapTileVisualizationData(9, 3, 0, "TilePlain", 
                new [] {"JungleForest"}),
            GetDebugMapTileVisualizationData(0, 4, 0, "TilePlain", 
                new [] {"JungleRocks"}),
            GetDebugMapTileVisualizationData(1, 4, 0, "TileStraightRight", new string[] { },
                nodeId: 22),
            GetDebugMapTileVisualizationData(2, 4, 0, "TilePlain", 
                new [] {"JungleTotem"},
                new[] {new[] {0.5f, 0.5f}}),
            GetDebugMapTileVisualizationData(3, 4, 0, "TilePlain", new string[] { }),
            GetDebugMapTileVisualizationData(4, 4, 0, "TileTurnDown", new string[] { },
                nodeId: 15),
            GetDebugMapTileVisualizationData(5, 4, 0, "TileTurnUp", new string[] { },
                nodeId: 16),
            GetDebugMapTileVisualizationData(6, 4, 0, "TilePlain", 
                new [] {"JungleOldTree"},
                new[] { new[] {0.5f, 0.5f}}),
            GetDebugMapTileVisualizationData(7, 4, 0, "TilePlain", new string[] { }),
            GetDebugMapTileVisualizationData(8, 4, 0, "TileStraightRight",
                new [] {"JungleEnemy"}, 
                nodeId: 9),
            GetDebugMapTileVisualizationData(9, 4, 0, "TilePlain", 
                new [] {"JungleForest"}),
            GetDebugMapTileVisualizationData(0, 5, 20, "TilePlain", 
                new [] {"JungleForest"}),
            GetDebugMapTileVisualizationData(1, 5, 20, "TileStraightRight",
                new [] {"JungleChest"}, 
                nodeId: 21),
            GetDebugMapTileVisualizationData(2, 5, 20, "TilePlain",
                new [] {"JungleStone", "JungleFlower"},
                new[] { new[] {0.3f, 0.4f}, new[] {0.1f, 0f} }),
            GetDebugMapTileVisualizationData(3, 5, 20, "TilePlain",
                new [] {"JungleOldTree"},
                new[] { new[] {0.2f, 0.2f}}),
            GetDebugMapTileVisualizationData(4, 5, 20, "TileStraightRight",
                new [] {"JungleFlower"}, 
                new[] { new[] {0f, 0f}},
                nodeId: 14),
            GetDebugMapTileVisualizationData(5, 5, 20, "TilePlain",
                new [] {"JungleOldTree"},
                new[] { new[] {0f, 0.1f}}),
            GetDebugMapTileVisualizationData(6, 5, 20, "TilePlain",
                new [] {"JungleStone", "JungleArc"},
                new[] { new[] {0.1f, 0.7f}, new[] {0.5f, 0.2f} }),
            GetDebugMapTileVisualizationData(7, 5, 20, "TileTurnDown", new string[] { },
                nodeId: 7),
            GetDebugMapTileVisualizationData(8, 5, 20, "TileTurnUp",
                new string[] { }, 
                nodeId: 8),
            GetDebugMapTileVisualizationData(9, 5, 20, "TilePlain",
                new [] {"JungleRocks"}),
            GetDebugMapTileVisualizationData(0, 6, 0, "TilePlain",
                new [] {"JungleForest"}),
            GetDebugMapTileVisualizationData(1, 6, 0, "TileTurnRight",
                new [] {"JungleEnemy"}, 
                nodeId: 20),
            GetDebugMapTileVisualizationData(2, 6, 0, "TileStraightLeft", new string[] { }, 
               nodeId: 19),
            GetDebugMapTileVisualizationData(3, 6, 0, "TileTCrossDownLeft",
                new [] {"JungleFlower"},
                new[] { new[] {0.7f, 0.7f}}, 
                nodeId: 2),
            GetDebugMapTileVisualizationData(4, 6, 0, "TileTCrossUpRight", new string[] { } ,
                nodeId: 3),
            GetDebugMapTileVisualizationData(5, 6, 0, "TileStraightLeft", new string[] { } ,
                nodeId: 4),
            GetDebugMapTileVisualizationData(6, 6, 0, "TileStraightLeft", 
                new [] {"JungleFlower"},
                new[] { new[] {0f, 0f}}, 
                nodeId: 5),
            GetDebugMapTileVisualizationData(7, 6, 0, "TileTurnUp", new string[] {}, 
                nodeId: 6),
            GetDebugMapTileVisualizationData(8, 6, 0, "TilePlain", 
                new [] {"JungleForest"}),
            GetDebugMapTileVisualizationData(0, 7, 0, "TileShoreOutTurnLeft", new string[] { }),
            GetDebugMapTileVisualizationData(1, 7, 0, "TileShoreStraightDownLeft",
                new string[] { }),
            GetDebugMapTileVisualizationData(2, 7, 0, "TileShoreInTurnLeft", new string[] { }),
            GetDebugMapTileVisualizationData(3, 7, 0, "TileStraightRight", new string[] { },
                nodeId: 1),
            GetDebugMapTileVisualizationData(4, 7, 0, "TileShoreInTurnDown", new string[] { }),
            GetDebugMapTileVisualizationData(5, 7, 0, "TileShoreStraightDownLeft",
                new string[] { }),
            GetDebugMapTileVisualizationData(6, 7, 0, "TileShoreStraightDownLeft",
                new string[] { }),
            GetDebugMapTileVisualizationData(7, 7, 0, "TileShoreStraightDownLeft",
                new string[] { }),
            GetDebugMapTileVisualizationData(8, 7, 0, "TilePlain", 
                new [] {"JungleForest"}),
            GetDebugMapTileVisualizationData(0, 8, 0, "TileVoid", new string[] { }),
            GetDebugMapTileVisualizationData(1, 8, 0, "TileVoid", new string[] { }),
            GetDebugMapTileVisualizationData(2, 8, 0, "TileShoreStraightUpLeft",
                new string[] { }),
            GetDebugMapTileVisualizationData(3, 8, 0, "TileStart", new string[] { }, 
                nodeId: 0),
            GetDebugMapTileVisualizationData(4, 8, 0, "TileShoreStraightDownRight",
                new string[] { }),
            GetDebugMapTileVisualizationData(5, 8, 0, "TileVoid", new string[] { }),
            GetDebugMapTileVisualizationData(6, 8, 0, "TileVoid", new string[] { }),
            GetDebugMapTileVisualizationData(7, 8, 0, "TileVoid", new string[] { }),
            GetDebugMapTileVisualizationData(0, 9, 0, "TileVoid", new string[] { }),
            GetDebugMapTileVisualizationData(1, 9, 0, "TileVoid", new string[] { }),
            GetDebugMapTileVisualizationData(2, 9, 0, "TileShoreOutTurnLeft", new string[] { }),
            GetDebugMapTileVisualizationData(3, 9, 0, "TileShoreStraightDownLeft",
                new string[] { }),
            GetDebugMapTileVisualizationData(4, 9, 0, "TileShoreOutTurnDown", new string[] { }),
            GetDebugMapTileVisualizationData(5, 9, 0, "TileVoid", new string[] { }),
            GetDebugMapTileVisualizationData(6, 9, 0, "TileVoid", new string[] { }),
            GetDebugMapTileVisualizationData(7, 9, 0, "TileVoid", new string[] { }),
            GetDebugMapTileVisualizationData(1, 10, 0, "TileVoid", new string[] { }),
            GetDebugMapTileVisualizationData(2, 10, 0, "TileVoid", new string[] { }),
            GetDebugMapTileVisualizationData(3, 10, 0, "TileVoid", new string[] { }),
            GetDebugMapTileVisualizationData(4, 10, 0, "TileVoid", new string[] { }),
            GetDebugMapTileVisualizationData(5, 10, 0, "TileVoid", new string[] { })
        };
        
        // Width and Depth are set by hand, not derived from the tiles. They equal the largest
        // coordinate, 10, plus one, so keep them in step with any tile placed beyond that.
        return new MapVisualizationData
        {
            Width = 11,
            Depth = 11,
            Tiles = tilesData
        };
    }
    
    /// <summary>
    /// Turns one tile entry into MapTileVisualizationData. contentIds and offsets are parallel
    /// lists: object i takes its width offset from offsets[i][0] and its depth offset from
    /// offsets[i][1]. When offsets is given, it needs at least as many pairs as contentIds, and
    /// each pair needs two values; otherwise indexing throws. A null offsets places every object at
    /// 0.5, 0.5. An omitted nodeId passes null through to MapPointId.
    /// </summary>
    private MapTileVisualizationData GetDebugMapTileVisualizationData(int x, int y, int yOffset, string tileId,
        IList<string> contentIds, IList<float[]> offsets = default, int? nodeId = default)
    {
        // An empty contentIds yields a tile with an empty object list, not a null one.
        var environmentObjects = new List<EnvironmentObjectData>();
        // Object order follows contentIds, so the first id is added first.
        for (int i = 0; i < contentIds.Count; i++)
        {
            string contentId = contentIds[i];
            // Example: the tile at (4,2) passes {0.1, 0.9} and {0.5, 0.5}. JungleStone gets width
            // 0.1 and depth 0.9, and JungleChest gets 0.5 and 0.5.
            float widthOffset = offsets == default ? 0.5f : offsets[i][0];
            // The null check is repeated for each object, so a single call never mixes default and
            // supplied offsets.
            float depthOffset = offsets == default ? 0.5f : offsets[i][1];
            environmentObjects.Add(GetEnvironmentObjectData(contentId, widthOffset, depthOffset));
        }
        
        // y becomes DepthPosition and yOffset becomes DepthOffset, while tileId is stored as
        // PrefabId. The object list built above is assigned by reference, not copied.
        MapTileVisualizationData tileData = new MapTileVisualizationData
        {
            WidthPosition = x,
            DepthPosition = y,
            DepthOffset = yOffset,
            MapPointId = nodeId,
            PrefabId = tileId,
            EnvironmentObjects = environmentObjects
        };

        // Each call returns a new tile object, so two entries with the same coordinates would
        // produce two separate tiles.
        return tileData;
    }
    
    /// <summary>
    /// Wraps one prefab id with its two offsets, stored in the WidthOffsetNorm and DepthOffsetNorm
    /// fields.
    /// </summary>
    private EnvironmentObjectData GetEnvironmentObjectData(string id, float widthOffset, float depthOffset)
    {
        // Every environment object made here is placed on Layer 1, whatever its prefab.
        return new EnvironmentObjectData
        {
            PrefabId = id,
            WidthOffsetNorm = widthOffset,
            DepthOffsetNorm = depthOffset,
            Layer = 1
        };
    }
}
