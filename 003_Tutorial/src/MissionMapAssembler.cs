/*
 * Builds the visible mission map from the data provider. Each tile record becomes an instantiated
 * tile prefab placed on the grid, decorated with its environment objects and, when it carries a
 * map point id, with the matching interactive object or enemy. StartMapConstruction wraps the
 * build coroutine in a MissionMapConstruction that the coroutine then fills with cells. All tiles
 * are created in one pass, followed by a single short wait before the finish callback fires. A
 * missing prefab is logged and its tile or object is skipped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common.MissionMap;
using UnityEngine;

public sealed class MissionMapAssembler
{
    private const float TILE_CREATION_DELAY = 0.01f;
    private const string MAP_TILE_PREFABS_PATH = "Battle/MissionMap/Tiles/";
    private const string MAP_TILE_CONTENTS_PATH = "Battle/MissionMap/TileContents/";
    private const string MAP_TILE_ENEMY_TEMPLATE = "EnemyTemplate";

    private readonly Transform tilesParent;
    private readonly IMissionMapVisualizationDataProvider visualizationDataProvider;
    private readonly MissionMapGrid grid = new MissionMapGrid();
    /// <summary>
    /// Pivot shared by every interactive object: the cell centre (0.5, 0.5) on content layer 10,
    /// computed once in the constructor.
    /// </summary>
    private readonly PivotInfo interactiveObjectTilePivot;

    private MissionMapConstruction mapConstruction;

    public MissionMapAssembler(Transform tilesParent, IMissionMapVisualizationDataProvider visualizationDataProvider)
    {
        this.tilesParent = tilesParent;
        this.visualizationDataProvider = visualizationDataProvider;

        interactiveObjectTilePivot = GetTileContentsPivot(0.5f, 0.5f, 10);
    }

    public IMissionMapConstruction StartMapConstruction()
    {
        CoroutineExecution mapCreationExecution = CoroutineUtils.GetCoroutine(MapCreationCoroutine);
        // The coroutine body writes into this field, so it has to be assigned before the returned
        // construction is started.
        mapConstruction = new MissionMapConstruction(mapCreationExecution, tilesParent, grid);
        return mapConstruction;
    }

    private IEnumerator MapCreationCoroutine(Action onFinished)
    {
        var visualizationData = visualizationDataProvider.GetMapVisualizationData();
        // Tiles are built back to back within the same frame; the only wait comes after the loop.
        foreach (var tileData in visualizationData.Tiles)
        {
            MissionMapCell cell = CreateMapCell(tileData);
            // A null cell means the tile prefab was missing, and that tile is left out of both the
            // wireframe and the path.
            if (cell != null)
            {
                // Tiles with a map point id also become path nodes, keyed by that id.
                if (tileData.MapPointId != null)
                {
                    mapConstruction.AddCell(cell, tileData.MapPointId.Value);
                }
                else
                {
                    mapConstruction.AddCell(cell);
                }
            }
        }

        yield return new WaitForSeconds(TILE_CREATION_DELAY);
        onFinished();
    }

    /// <summary>
    /// Queries the provider's list again for every tile and takes the first entry whose MapPointId
    /// matches. It returns null when the tile has no id or when nothing matches.
    /// </summary>
    private InteractionObjectData GetTileInteractionObjectData(MapTileVisualizationData tileData)
    {
        if (tileData.MapPointId != null)
        {
            IEnumerable<InteractionObjectData> interactionObjectsData = visualizationDataProvider.GetInteractionObjectsData();
            return interactionObjectsData.FirstOrDefault(item => item.MapPointId == tileData.MapPointId.Value);
        }

        return null;
    }

    private MissionMapCell CreateMapCell(MapTileVisualizationData tileData)
    {
        MissionMapTile tile = CreateMapTile(tileData);
        if (tile)
        {
            tile.Press();
            return new MissionMapCell(tile, tileData.WidthPosition, tileData.DepthPosition);
        }

        return null;
    }

    private MissionMapTile CreateMapTile(MapTileVisualizationData tileData)
    {
        // The prefab name may receive a location family folder prefix; see
        // GetPrefabNameWithLocationFamily.
        var tile = this.Load<MissionMapTile>(MAP_TILE_PREFABS_PATH + GetPrefabNameWithLocationFamily(tileData.PrefabId));
        if (tile)
        {
            // Placement and naming come first, then the static environment objects, then the
            // interactive object, if there is one.
            SetupTile(tileData, tile);
            AddTileEnvironmentObjects(tileData, tile);
            AddTileInteractiveObject(tileData, tile);

            return tile;
        }

        Logger.LogError(string.Format("There is no prefab of the map tile with ID {0}.", tileData.PrefabId), "UNGROUPED");
        return null;
    }

    private void SetupTile(MapTileVisualizationData tileData, MissionMapTile tile)
    {
        // The tile sits at the grid cell's local position, raised on Y by the tile's depth offset.
        PivotInfo mapTilePivot = GetMapTilePivot(tileData.WidthPosition, tileData.DepthPosition, (float)tileData.DepthOffset);
        // Unity names instantiated copies with a (Clone) suffix, so a tile at (3, 5) from a prefab
        // named Grass becomes "[3, 5] Grass(Clone)".
        tile.name = GetTileName(tileData.WidthPosition, tileData.DepthPosition, tile.gameObject.name);
        tile.transform.Anchor(tilesParent, mapTilePivot);
    }

    private void AddTileEnvironmentObjects(MapTileVisualizationData tileData, MissionMapTile tile)
    {
        foreach (EnvironmentObjectData envObjectData in tileData.EnvironmentObjects)
        {
            // Environment prefabs get the same location family prefix as tiles. A missing one is
            // logged inside the helper and skipped here.
            var envObject = this.GetMapTileEnvironmentObject<Transform>(GetPrefabNameWithLocationFamily(envObjectData.PrefabId));
            if (envObject)
            {
                // Offsets are normalised within the cell, and the layer adds a depth offset on Z.
                PivotInfo tileContentsPivot = GetTileContentsPivot((float)envObjectData.WidthOffsetNorm, (float)envObjectData.DepthOffsetNorm, envObjectData.Layer);
                tile.AddTileContentObject(envObject, tileContentsPivot);
            }
        }
    }

    private void AddTileInteractiveObject(MapTileVisualizationData tileData, MissionMapTile tile)
    {
        InteractionObjectData interactionObjectData = GetTileInteractionObjectData(tileData);
        if (interactionObjectData != null)
        {
            // Enemies are built from one shared template; other interaction objects load their
            // PrefabId as it is, without the location family prefix.
            var interactiveObject = CreateInteractiveObject(interactionObjectData);
            if (interactiveObject)
            {
                // The object is given its grid cell before it is attached to the tile at the
                // shared centre pivot.
                interactiveObject.SetPosition(new MissionMapGridPosition(tileData.WidthPosition, tileData.DepthPosition));
                tile.AddTileContentObject(interactiveObject.transform, interactiveObjectTilePivot);
            }
        }
    }

    private InteractiveMapEnvironment CreateInteractiveObject(InteractionObjectData interactionObjectData)
    {
        // Only the EnemyObjectData subtype goes through the template; every other type is loaded
        // by its prefab id.
        var enemyObjectData = interactionObjectData as EnemyObjectData;
        if (enemyObjectData != null)
        {
            return CreateEnemyInteractiveObject(enemyObjectData);
        }

        return this.GetMapTileEnvironmentObject<InteractiveMapEnvironment>(interactionObjectData.PrefabId);
    }

    private InteractiveMapEnvironment CreateEnemyInteractiveObject(EnemyObjectData enemyObjectData)
    {
        var enemy = this.GetMapTileEnvironmentObject<MapEnemy>(MAP_TILE_ENEMY_TEMPLATE);
        if (enemy)
        {
            // Setup is skipped when the template failed to load, and the null result then leaves
            // the tile without an interactive object.
            enemy.Setup(enemyObjectData);
        }

        return enemy;
    }

    private T GetMapTileEnvironmentObject<T>(string prefabName) where T : UnityEngine.Object
    {
        var envObject = this.Load<T>(MAP_TILE_CONTENTS_PATH + prefabName);
        // The cast uses UnityEngine.Object's bool conversion, so a missing object counts as false.
        // The error is logged and the null value is still returned.
        if (!(bool)envObject)
        {
            Logger.LogError(string.Format("There is no prefab of the tile environment object with ID {0}.", prefabName), "UNGROUPED");
        }

        return envObject;
    }

    private PivotInfo GetMapTilePivot(int gridXPosition, int gridYPosition, float yOffset)
    {
        Vector3 cellPosition = grid.GetCellLocalPosition(gridXPosition, gridYPosition);
        Vector3 tileYOffset = new Vector3(0, yOffset, 0);
        return new PivotInfo(cellPosition + tileYOffset, Quaternion.identity);
    }

    private float GetTileContentsLayerOffset(int layer)
    {
        return grid.GetCellOverlayDepthOffset(layer);
    }

    /// <summary>
    /// Converts the normalised in-cell offset to a local position through the grid, then shifts it
    /// along Z by the layer's overlay depth offset.
    /// </summary>
    private PivotInfo GetTileContentsPivot(float normXOffset, float normYOffset, int layer)
    {
        var localPos = (Vector3)grid.ToCellLocalPosition(normXOffset, normYOffset);
        float layerOffset = GetTileContentsLayerOffset(layer);
        Vector3 globalPos = localPos.AddZ(layerOffset);
        return new PivotInfo(globalPos, Quaternion.identity);
    }

    private string GetTileName(int x, int y, string namePatern)
    {
        return string.Format("[{0}, {1}] {2}", x, y, namePatern);
    }

    /// <summary>
    /// Prefab ids containing an underscore are looked up in a folder named after the part before
    /// the first underscore: "Forest_Tree_2" gives "Forest/Forest_Tree_2", while "Tree" stays
    /// "Tree". A null id throws on Split.
    /// </summary>
    private string GetPrefabNameWithLocationFamily(string prefabId)
    {
        string[] splitedNameParts = prefabId.Split('_');
        if (splitedNameParts.Length > 1)
        {
            var locationFamilyName = splitedNameParts[0];
            return string.Format("{0}/{1}", locationFamilyName, prefabId);
        }

        return splitedNameParts[0];
    }

    private T Load<T>(string path) where T : class
    {
        // A new helper is made for every load. If the prefab is found, a copy is instantiated
        // under the tiles parent, passed through Reset, and the requested component is returned;
        // that component is null when the prefab lacks it.
        var resourcesHelper = new ResourcesHelper(false, false);
        var prefab = resourcesHelper.LoadPrefab(path);

        if (prefab)
        {
            GameObject go = UnityEngine.Object.Instantiate(prefab);
            go.transform.SetParent(tilesParent);
            go.transform.Reset(true);
            return go.GetComponent<T>();
        }

        return null;
    }
}
