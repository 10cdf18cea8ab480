// Stand-in for the Unity engine: colliders, Rigidbody, RaycastHit and Physics raycasts against colliders' world boxes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>A collider: its world box is what raycasts hit.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        /// <summary>The collider's world box.</summary>
        public virtual Bounds bounds
        {
            // In this stub a collider with no shape of its own is a zero-size box at the object's
            // position, unlike Unity, whose Collider.bounds wraps the collider's real shape in
            // world space.
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    /// <summary>A box collider: center and size in the object's local space.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }

        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get { return Physics.TransformBounds(transform, new Bounds(center, size)); }
        }
    }

    /// <summary>A collider shaped by a mesh (its box here).</summary>
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }

        public override Bounds bounds
        {
            // Raycasts here hit the box around the mesh, not the mesh's triangles as Unity's
            // MeshCollider does; with no mesh it falls back to the zero-size box.
            get { return sharedMesh != null ? Physics.TransformBounds(transform, sharedMesh.bounds) : base.bounds; }
        }
    }

    /// <summary>How a rigidbody's collisions are detected.</summary>
    public enum CollisionDetectionMode
    {
        Discrete = 0,
        Continuous = 1,
        ContinuousDynamic = 2
    }

    /// <summary>Which axes of a rigidbody are frozen.</summary>
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    /// <summary>How a rigidbody's drawn position is smoothed.</summary>
    public enum RigidbodyInterpolation
    {
        None = 0,
        Interpolate = 1,
        Extrapolate = 2
    }

    /// <summary>A body for the physics simulation: keeps its state; nothing is simulated.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }

        public Vector3 angularVelocity { get; set; }

        public bool isKinematic { get; set; }

        public bool useGravity { get; set; } = true;

        public float mass { get; set; } = 1f;

        /// <summary>A force over one physics step: the velocity changes by force / mass * fixedDeltaTime.</summary>
        public void AddForce(Vector3 force)
        {
            if (!isKinematic)
            {
                // The velocity changes at once in this stub, while Unity applies the force during
                // the next physics step.
                velocity += force / mass * Time.fixedDeltaTime;
            }
        }
    }

    /// <summary>What a raycast hit.</summary>
    public struct RaycastHit
    {
        public Vector3 point { get; set; }

        public Vector3 normal { get; set; }

        public float distance { get; set; }

        public Collider collider { get; internal set; }

        public Transform transform { get { return collider != null ? collider.transform : null; } }

        public Rigidbody rigidbody { get { return collider != null ? collider.GetComponent<Rigidbody>() : null; } }
    }

    /// <summary>Raycasts against the world boxes of the enabled colliders on active objects.</summary>
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        /// <summary>The nearest hit along the ray within maxDistance, on the layers of layerMask.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits.OrderBy(h => h.distance).First() : default(RaycastHit);
            return hits.Length > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        public static RaycastHit[] RaycastAll(Ray ray)
        {
            return RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            return RaycastAll(ray, maxDistance, DefaultRaycastLayers);
        }

        /// <summary>Every hit along the ray within maxDistance, on the layers of layerMask, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (GameObject go in Engine.AllObjects)
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                foreach (Collider collider in go.GetComponents<Collider>())
                {
                    float distance;
                    Bounds box = collider.bounds;
                    if (collider.enabled && box.IntersectRay(ray, out distance) && distance <= maxDistance)
                    {
                        Vector3 point = ray.GetPoint(distance);
                        hits.Add(new RaycastHit
                        {
                            point = point,
                            normal = FaceNormal(box, point),
                            distance = distance,
                            collider = collider
                        });
                    }
                }
            }
            // Hits come back sorted nearest first here, while Unity's RaycastAll gives them in no
            // set order.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return RaycastAll(new Ray(origin, direction), maxDistance, DefaultRaycastLayers);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
        }

        /// <summary>The world box around a local box of the transform.</summary>
        internal static Bounds TransformBounds(Transform transform, Bounds local)
        {
            Vector3 min = local.min;
            Vector3 max = local.max;
            Bounds world = new Bounds(transform.TransformPoint(min), Vector3.zero);
            for (int i = 1; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y,
                    (i & 4) != 0 ? max.z : min.z);
                world.Encapsulate(transform.TransformPoint(corner));
            }
            return world;
        }

        /// <summary>
        /// The normal is always a face direction of the axis-aligned box, unlike Unity, which gives
        /// the real normal of the collider's surface at the hit.
        /// </summary>
        private static Vector3 FaceNormal(Bounds box, Vector3 point)
        {
            Vector3 d = point - box.center;
            Vector3 e = box.extents;
            float[] ratios =
            {
                e.x > 0f ? Math.Abs(d.x) / e.x : 0f, e.y > 0f ? Math.Abs(d.y) / e.y : 0f, e.z > 0f ? Math.Abs(d.z) / e.z : 0f
            };
            int axis = ratios[0] >= ratios[1] && ratios[0] >= ratios[2] ? 0 : (ratios[1] >= ratios[2] ? 1 : 2);
            Vector3 normal = Vector3.zero;
            normal[axis] = d[axis] >= 0f ? 1f : -1f;
            return normal;
        }
    }
}
