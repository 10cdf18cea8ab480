// Stand-in for QuickRopes: Spline, the control points that a rope follows.
using System.Collections.Generic;
using UnityEngine;

namespace PicoGames.QuickRopes
{
    /// <summary>
    /// The control points of a rope, each given in world space or in the rope's own space.
    /// </summary>
    public class Spline
    {
        private readonly List<Vector3> points = new List<Vector3>();
        private readonly List<Space> spaces = new List<Space>();

        /// <summary>Sets the point at the index (adding points up to it).</summary>
        public void SetControlPoint(int index, Vector3 position, Space relativeTo)
        {
            while (points.Count <= index)
            {
                points.Add(Vector3.zero);
                spaces.Add(Space.Self);
            }
            points[index] = position;
            spaces[index] = relativeTo;
        }

        /// <summary>The points in world space, for a rope on the given transform.</summary>
        internal IList<Vector3> GetWorldPoints(Transform owner)
        {
            var world = new List<Vector3>(points.Count);
            for (int i = 0; i < points.Count; ++i)
            {
                world.Add(spaces[i] == Space.World ? points[i] : owner.TransformPoint(points[i]));
            }
            return world;
        }
    }
}
