/*
 * Holds the state of one map build. It starts and stops the build coroutine, collects cells into a
 * wireframe and path nodes into an exploration path, and marks itself built when the coroutine
 * finishes. IsMapConstructed is set before Finished is raised, so handlers can already call
 * GetMap, which throws until then.
 */
using System;
using UnityEngine;

public sealed class MissionMapConstruction : IMissionMapConstruction
{
    private readonly CoroutineExecution constructionCoroutine;
    private readonly Transform mapPivot;
    private readonly MissionMapExplorationPath path;
    private readonly MissionMapWireframe mapWireframe;

    public MissionMapConstruction(CoroutineExecution constructionCoroutine, Transform mapPivot, MissionMapGrid grid)
    {
        // The coroutine must be finite, because only its Finished event marks the map as built.
        AssertUtils.IsValidArg(constructionCoroutine.IsCoroutineFinite, "Map construction is finite.");

        this.constructionCoroutine = constructionCoroutine;
        this.mapPivot = mapPivot;

        this.path = new MissionMapExplorationPath();
        this.mapWireframe = new MissionMapWireframe(mapPivot, grid);

        constructionCoroutine.Finished += ConstructionCoroutine_Finished;
    }

    public event Action Finished;

    public bool IsMapConstructed
    {
        get;
        private set;
    }

    public void Start()
    {
        this.constructionCoroutine.Start();
    }

    public void Stop()
    {
        this.constructionCoroutine.Stop();
    }

    public IMissionMapWireframe GetMapWireframe()
    {
        return this.mapWireframe;
    }

    public MissionMap GetMap()
    {
        if (IsMapConstructed)
        {
            // Each call wraps the same pivot, wireframe and path in a new MissionMap.
            return new MissionMap(mapPivot, mapWireframe, path);
        }

        throw new InvalidOperationException("Map is not constructed yet.");
    }

    public void AddCell(MissionMapCell cell)
    {
        mapWireframe.AddCell(cell);
    }

    public void AddCell(MissionMapCell cell, int pathNode)
    {
        AddCell(cell);
        path.AddPathNode(pathNode, cell);
        // Tiles on the path start with their contents hidden.
        cell.Tile.HideContents();
    }

    private void Finish()
    {
        IsMapConstructed = true;
        OnFinished();
    }

    private void ConstructionCoroutine_Finished()
    {
        Finish();
    }

    private void OnFinished()
    {
        // Copying the delegate first means a handler removed between the null check and the call
        // cannot cause a null invocation.
        Action handler = Finished;
        if (handler != null)
        {
            handler();
        }
    }
}
