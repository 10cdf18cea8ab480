// Stand-in for the Unity engine: Object, the base of every engine object (name, destroy, instantiate, lookups).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>
    /// The base of every engine object. A destroyed object compares equal to null and converts to false.
    /// </summary>
    public class Object
    {
        private static int lastInstanceId;

        private readonly int instanceId = Interlocked.Increment(ref lastInstanceId);
        private string objectName = string.Empty;

        [NonSerialized]
        internal bool isDestroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        public HideFlags hideFlags { get; set; }

        internal virtual string GetName()
        {
            return objectName;
        }

        internal virtual void SetName(string value)
        {
            objectName = value ?? string.Empty;
        }

        public override string ToString()
        {
            return IsAlive(this) ? name + " (" + GetType().FullName + ")" : "null";
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null)
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xAlive = IsAlive(x);
            bool yAlive = IsAlive(y);
            if (!xAlive || !yAlive)
            {
                // Two distinct destroyed objects compare equal here, because only liveness is
                // checked. Unity compares them by instance ID, so they are unequal there. In both,
                // a destroyed object compared with null or with itself gives true.
                return !xAlive && !yAlive;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return IsAlive(exists);
        }

        internal static bool IsAlive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.isDestroyed;
        }

        /// <summary>Destroys the object at the end of the current frame.</summary>
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        /// <summary>Destroys the object at the end of the frame in which t seconds (scaled) have passed.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (IsAlive(obj))
            {
                Engine.ScheduleDestroy(obj, t);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsAlive(obj))
            {
                Engine.DestroyNow(obj);
            }
        }

        /// <summary>Keeps the object's root alive when another scene is loaded.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            Component component = target as Component;
            if (component != null)
            {
                go = component.gameObject;
            }
            if (go != null)
            {
                // Any object in a hierarchy silently moves its root here. Unity accepts
                // DontDestroyOnLoad only for root GameObjects or components on them. For a child
                // it logs a warning and keeps nothing.
                go.transform.root.gameObject.sceneHandle = Engine.DontDestroyOnLoadScene;
            }
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, null, false, null, null);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Cloner.Instantiate(original, parent, false, null, null);
        }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Cloner.Instantiate(original, parent, instantiateInWorldSpace, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Instantiate(original, null, true, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Cloner.Instantiate(original, parent, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, worldPositionStays, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, true, position, rotation);
        }

        /// <summary>The first live component (on an active object) or asset of the type.</summary>
        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        /// <summary>Every live component on an active object, and every live asset, of the type.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Engine.AllObjects)
            {
                if (type.IsInstanceOfType(go) && go.activeInHierarchy)
                {
                    found.Add(go);
                }
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in go.components)
                {
                    if (type.IsInstanceOfType(component) && IsAlive(component))
                    {
                        found.Add(component);
                    }
                }
            }
            // Live assets of the type are added as well here. Unity's FindObjectsOfType returns
            // only objects loaded in scenes, never assets.
            foreach (Object asset in Engine.Assets)
            {
                if (type.IsInstanceOfType(asset) && IsAlive(asset))
                {
                    found.Add(asset);
                }
            }
            return found.ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }
    }
}
