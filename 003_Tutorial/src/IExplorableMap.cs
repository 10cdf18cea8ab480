/*
 * Mission map exploration: it marks path nodes as discovered, exploring or explored, returns the
 * map objects outside a known path, and takes tile presses by world or grid position. PathSelected
 * reports the chosen path with an int.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IExplorableMap
{
    event Action<int> PathSelected;

    IMissionMap Map { get; }

    void SetDiscovered(int pathNode);

    void Explore(int pathNode);

    void SetExplored(int pathNode);

    IEnumerable<IMapExplorableObject> GetUnknownPath(IList<int> knownPath);

    void PressTile(Vector3 position);

    void PressTile(MissionMapGridPosition position);
}
