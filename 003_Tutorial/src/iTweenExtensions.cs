using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Extension methods for convenient usage of iTween.
/// </summary>
public static class iTweenExtensions
{
    /// <summary>
    /// Builds tween path from array of nodes.
    /// </summary>
    /// <param name="nodes">Nodes to make the path.</param>
    /// <param name="pathName">Name of the path.</param>
    /// <returns><see cref="iTweenPath"/> built from specified nodes.</returns>
    public static iTweenPath GetTweenPath(this Vector3[] nodes, string pathName)
    {
        // The list copies the array, so later changes to the array do not move the path nodes.
        return GetTweenPath(new List<Vector3>(nodes), pathName);
    }

    /// <summary>
    /// Builds tween path from list of nodes.
    /// </summary>
    /// <param name="nodes">Nodes to make the path.</param>
    /// <param name="pathName">Name of the path.</param>
    /// <returns><see cref="iTweenPath"/> built from specified nodes.</returns>
    public static iTweenPath GetTweenPath(this List<Vector3> nodes, string pathName)
    {
        // Every call creates a new GameObject in the scene, so callers own it and must destroy it
        // when the path is no longer needed.
        var go = new GameObject(pathName);
        var tweenPath = go.AddComponent<iTweenPath>();
        // The list is stored as is, so later edits to it change the path.
        tweenPath.nodes = nodes;
        tweenPath.pathName = pathName;
        return tweenPath;
    }
}
