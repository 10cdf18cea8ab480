/*
 * Starts and tracks the construction of the mission map from a visualization data provider, and
 * re-raises its completion as MapConstructionFinished. Each StartMapConstruction call makes a new
 * assembler and a new construction. The wireframe and explorable map are read from the latest
 * construction, so one must have been started, and GetExplorableMap also needs it to be finished.
 */
using System;
using Dranera.Troopers.Common.MissionMap;
using UnityEngine;

public sealed class MissionMapInitializer : MonoBehaviour
{
    [Tooltip("Parent object for all mission map tiles.")]
    [SerializeField]
    private Transform mapCellsParent;

    [Tooltip("Object responsible for visualization of the map and providing access to it.")]
    [SerializeField]
    private ExplorableMissionMap explorableMap;

    private IMissionMapConstruction mapConstruction;

    public event Action MapConstructionFinished;

    public bool IsMapConstructed
    {
        // False until a construction has been started.
        get { return mapConstruction != null && mapConstruction.IsMapConstructed; }
    }

    public void StartMapConstruction(IMissionMapVisualizationDataProvider mapVisualizationData)
    {
        mapConstruction = CreateMissionMapConstruction(mapVisualizationData);
        mapConstruction.Finished += MapConstruction_Finished;
        mapConstruction.Start();
    }

    public void StopMapConstruction()
    {
        // A finished construction is left alone; only a build still in progress is stopped.
        if (mapConstruction != null && !mapConstruction.IsMapConstructed)
        {
            mapConstruction.Stop();
        }
    }

    public IMissionMapWireframe GetMapWireframe()
    {
        return mapConstruction.GetMapWireframe();
    }

    public IExplorableMap GetExplorableMap()
    {
        // GetMap throws until the construction has finished. The same serialized component is
        // reinitialised with a new MissionMap on every call.
        MissionMap map = mapConstruction.GetMap();
        explorableMap.Initialize(map);
        return explorableMap;
    }

    private IMissionMapConstruction CreateMissionMapConstruction(IMissionMapVisualizationDataProvider mapVisualizationData)
    {
        var assembler = new MissionMapAssembler(mapCellsParent, mapVisualizationData);
        return assembler.StartMapConstruction();
    }

    private void MapConstruction_Finished()
    {
        OnMapConstructionFinish();
    }

    private void OnMapConstructionFinish()
    {
        Action handler = MapConstructionFinished;
        if (handler != null)
        {
            handler();
        }
    }
}
