// Stand-in for QuickRopes: QuickRope, a rope along a spline (its links' positions kept; no physics).
using System.Collections.Generic;
using UnityEngine;

namespace PicoGames.QuickRopes
{
    /// <summary>
    /// A rope along its spline: Generate lays its links along the spline's control points, one every
    /// LinkSpacing units.
    /// </summary>
    public class QuickRope : MonoBehaviour
    {
        private const float LinkSpacing = 0.25f;

        private readonly Spline spline = new Spline();
        private readonly List<Vector3> links = new List<Vector3>();

        public Spline Spline
        {
            get { return spline; }
        }

        /// <summary>Lays the links (world positions) along the spline again.</summary>
        public void Generate()
        {
            links.Clear();
            IList<Vector3> points = spline.GetWorldPoints(transform);
            if (points.Count == 0)
            {
                return;
            }
            links.Add(points[0]);
            float step = LinkSpacing;
            for (int i = 1; i < points.Count; ++i)
            {
                Vector3 from = points[i - 1];
                Vector3 to = points[i];
                float length = Vector3.Distance(from, to);
                for (float d = step; d <= length; d += step)
                {
                    links.Add(Vector3.Lerp(from, to, d / length));
                }
            }
        }
    }
}
