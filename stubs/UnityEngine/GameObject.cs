// Stand-in for the Unity engine: GameObject, an object of the scene with its components.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>
    /// An object of the scene: a name, tag, layer, active state and its components (the Transform first).
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal int sceneHandle;

        private readonly Transform transformComponent;
        private bool active = true;
        private string tagName = "Untagged";

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            sceneHandle = Engine.ActiveSceneHandle;
            transformComponent = (Transform)Component.Create(typeof(Transform), this);
            components.Add(transformComponent);
            Engine.AddRoot(this);
        }

        public GameObject(string name, params Type[] components)
            : this(name)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform { get { return transformComponent; } }

        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Any layer number is kept here without a range check, while Unity accepts only layers 0
        /// to 31 and reports an error for a value outside that range.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get { return tagName; }
            // Any string is stored as the tag here, and null becomes "Untagged". Unity instead
            // throws a UnityException when the tag is not defined in the project's tag list.
            set { tagName = value ?? "Untagged"; }
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transformComponent; t != null; t = t.parentTransform)
                {
                    if (!t.gameObject.active)
                    {
                        return false;
                    }
                }
                return !isDestroyed;
            }
        }

        public Scene scene
        {
            get { return Engine.GetScene(transformComponent.root.gameObject.sceneHandle); }
        }

        /// <summary>Activates or deactivates the object: OnEnable/Awake or OnDisable on what changes.</summary>
        public void SetActive(bool value)
        {
            if (active == value || isDestroyed)
            {
                return;
            }
            bool before = activeInHierarchy;
            active = value;
            Lifecycle.OnHierarchyActivityChanged(this, before);
        }

        public bool CompareTag(string tag)
        {
            return tagName == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds a component: required components first, then blank placeholders for unset serialized
        /// references, then Awake and OnEnable when the object is active.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            return Lifecycle.AddComponent(this, componentType, Placeholders.Depth);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in components)
            {
                if (type.IsInstanceOfType(component) && IsAlive(component))
                {
                    return component;
                }
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component component in components)
            {
                if (component.GetType().Name == type && IsAlive(component))
                {
                    return component;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            return GetComponents(typeof(T)).Cast<T>().ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            return components.Where(c => type.IsInstanceOfType(c) && IsAlive(c)).ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            return FindInChildren(type, includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return FindInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            return FindInChildren(type, includeInactive).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transformComponent; t != null; t = t.parentTransform)
            {
                if (!t.gameObject.activeInHierarchy)
                {
                    continue;
                }
                Component found = t.gameObject.GetComponent(typeof(T));
                if (found != null)
                {
                    return (T)(object)found;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            for (Transform t = transformComponent; t != null; t = t.parentTransform)
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    found.AddRange(t.gameObject.GetComponents<T>());
                }
            }
            return found.ToArray();
        }

        private IEnumerable<Component> FindInChildren(Type type, bool includeInactive)
        {
            foreach (GameObject go in Engine.Subtree(this))
            {
                if (!includeInactive && !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in go.components.ToArray())
                {
                    if (type.IsInstanceOfType(component) && IsAlive(component))
                    {
                        yield return component;
                    }
                }
            }
        }

        public void SendMessage(string methodName)
        {
            Messages.Send(new[] { this }, methodName, null, false, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            Messages.Send(new[] { this }, methodName, value, true, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            Messages.Send(new[] { this }, methodName, null, false, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Messages.Send(new[] { this }, methodName, value, true, options);
        }

        public void BroadcastMessage(string methodName, object parameter = null,
            SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Messages.Send(Engine.Subtree(this).ToArray(), methodName, parameter, parameter != null, options);
        }

        public void SendMessageUpwards(string methodName, object value = null,
            SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            List<GameObject> chain = new List<GameObject>();
            for (Transform t = transformComponent; t != null; t = t.parentTransform)
            {
                chain.Add(t.gameObject);
            }
            Messages.Send(chain.ToArray(), methodName, value, value != null, options);
        }

        /// <summary>The first active object of that name ("a/b" walks a path from a root).</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (GameObject root in Engine.Roots.ToArray())
                {
                    if (root.name != rootName || !root.activeInHierarchy)
                    {
                        continue;
                    }
                    Transform found = slash < 0 ? root.transform : root.transform.Find(path.Substring(slash + 1));
                    if (found != null && found.gameObject.activeInHierarchy)
                    {
                        return found.gameObject;
                    }
                }
                return null;
            }
            return Engine.AllObjects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

    }
}
