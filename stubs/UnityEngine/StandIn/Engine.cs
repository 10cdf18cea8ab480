// Stand-in for the Unity engine: Engine, the host-facing side (frame loop, scenes, input, reset, lookups).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    /// <summary>
    /// What the host program drives: it registers a builder per scene, steps frames with simulated time,
    /// feeds input, finds objects and resets the engine between runs. Not part of Unity's API.
    /// </summary>
    public static class Engine
    {
        internal const int DontDestroyOnLoadScene = -1;

        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> Assets = new List<Object>();

        internal static readonly Dictionary<Type, Type> PlaceholderTypes = new Dictionary<Type, Type>();
        private static readonly Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();
        private static readonly Dictionary<string, Func<GameObject>> PrefabBuilders = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
        internal static readonly HashSet<GameObject> Prefabs = new HashSet<GameObject>();
        private static readonly Dictionary<int, Scene> Scenes = new Dictionary<int, Scene>();
        private static readonly List<KeyValuePair<Object, float>> PendingDestroys = new List<KeyValuePair<Object, float>>();

        private static string resourcesFolder;
        private static string persistentDataPath;
        private static int lastSceneHandle;
        private static string pendingScene;
        private static TextWriter logWriter;

        static Engine()
        {
            ResetScenes();
        }

        /// <summary>The client's resources folder (default: 003_Tutorial/Resources beside Troopers.sln).</summary>
        public static string ResourcesFolder
        {
            get { return resourcesFolder ?? (resourcesFolder = FindDefaultResourcesFolder()); }
            set { resourcesFolder = value; }
        }

        /// <summary>Application.persistentDataPath (default: a folder under the system's temp folder).</summary>
        public static string PersistentDataPath
        {
            get
            {
                return persistentDataPath
                    ?? (persistentDataPath = Path.Combine(Path.GetTempPath(), "Troopers", "persistent"));
            }
            set { persistentDataPath = value; }
        }

        /// <summary>Where Debug writes the log: standard output unless set (TextWriter.Null: nowhere).</summary>
        public static TextWriter LogWriter
        {
            get { return logWriter ?? Console.Out; }
            set { logWriter = value; }
        }

        /// <summary>True once the game called Application.Quit (the editor ignores it; the host may stop).</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>The last address that Application.OpenURL opened (a browser, store or mail app), or null.</summary>
        public static string OpenedUrl { get; internal set; }

        /// <summary>The application loses (false) or regains (true) the focus: OnApplicationFocus on every active script.</summary>
        public static void SetFocus(bool focus)
        {
            Messages.Send(Behaviours.Where(behaviour => behaviour.awoken).Select(behaviour => behaviour.gameObject).Distinct().ToArray(),
                "OnApplicationFocus", focus, true, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Every live object, roots in order and each one's children depth-first.</summary>
        public static IEnumerable<GameObject> AllObjects
        {
            get { return Roots.ToArray().SelectMany(Subtree).ToArray(); }
        }

        internal static int ActiveSceneHandle { get; private set; }

        /// <summary>Registers the builder that creates a scene's root objects; LoadScene(name) runs it.</summary>
        public static void RegisterScene(string name, Action build)
        {
            SceneBuilders[name] = build;
        }

        /// <summary>
        /// Registers the builder of the prefab that Resources.Load(path) gives (built inactive, once a run): it
        /// stays out of every scene, and Instantiate makes active clones of it. Kept across Reset.
        /// </summary>
        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            PrefabBuilders[path] = build;
        }

        internal static GameObject BuildPrefab(string path)
        {
            Func<GameObject> build;
            if (!PrefabBuilders.TryGetValue(path.Replace('\\', '/').Trim('/'), out build))
            {
                return null;
            }
            GameObject prefab = build();
            RemoveRoot(prefab);
            Prefabs.Add(prefab);
            return prefab;
        }

        /// <summary>
        /// Names the concrete component that is the blank placeholder of an unset reference of an abstract
        /// type (otherwise it stays null). Kept across Reset, as the registered scenes are.
        /// </summary>
        public static void RegisterPlaceholder(Type abstractType, Type placeholderType)
        {
            PlaceholderTypes[abstractType] = placeholderType;
        }

        /// <summary>
        /// Names the builder of an asset that the resources folder cannot hold (a prefab): Resources.Load of
        /// that path (without extension) builds it when no file is there. Kept across Reset, as scenes are.
        /// </summary>
        public static void RegisterResource(string path, Func<Object> build)
        {
            Resources.Builders[path.ToLowerInvariant()] = build;
        }

        /// <summary>Presses (true) or releases (false) a key for the next frames.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            Input.SetKey(key, pressed);
        }

        /// <summary>The touches that Input reports from now on (none: no touch).</summary>
        public static void SetTouches(params Touch[] touches)
        {
            Input.SetTouches(touches);
        }

        /// <summary>Characters typed on the keyboard: Input.inputString for the next frame.</summary>
        public static void TypeKeys(string text)
        {
            Input.inputString = text;
        }

        /// <summary>The texts of the immediate-mode GUI's layout buttons drawn in the last frame.</summary>
        public static IList<string> GuiButtons
        {
            get { return GUILayout.Drawn.AsReadOnly(); }
        }

        /// <summary>
        /// Presses the layout button drawn in the last frame whose text is this one (spaces around it aside): the
        /// button is clicked in the next frame. False when no such button was drawn.
        /// </summary>
        public static bool PressGuiButton(string text)
        {
            GUILayout.Pressed = GUILayout.Drawn.FirstOrDefault(drawn => drawn.Trim() == text.Trim());
            return GUILayout.Pressed != null;
        }

        /// <summary>The pointer position (pixels) that Input.mousePosition reports.</summary>
        public static void SetMousePosition(Vector3 position)
        {
            Input.mousePosition = position;
        }

        /// <summary>
        /// One frame of deltaSeconds: pending scene load, Start, FixedUpdate, Update, invokes, coroutines,
        /// LateUpdate, OnGUI, end-of-frame coroutines, then the destroys that are due.
        /// </summary>
        public static void Step(float deltaSeconds)
        {
            Time.Advance(deltaSeconds);
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                ApplySceneLoad(scene);
            }
            foreach (MonoBehaviour behaviour in Behaviours.ToArray())
            {
                if (!behaviour.started && behaviour.awoken && behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    Lifecycle.CallMessage(behaviour, "Start");
                }
            }
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                CallUpdates("FixedUpdate");
            }
            CallUpdates("Update");
            Invokes.Run();
            Coroutines.Resume(false);
            CallUpdates("LateUpdate");
            CallUpdates("OnGUI");
            GUILayout.EndFrame();
            Coroutines.Resume(true);
            RunDueDestroys();
            Input.EndFrame();
        }

        /// <summary>
        /// Ends the run: OnApplicationQuit, then every object is destroyed (DontDestroyOnLoad ones too) and
        /// time, input, resources, prefs and the engine's events are cleared. Registered scenes stay.
        /// </summary>
        public static void Reset()
        {
            foreach (MonoBehaviour behaviour in Behaviours.ToArray())
            {
                if (behaviour.awoken && !behaviour.isDestroyed)
                {
                    Lifecycle.CallMessage(behaviour, "OnApplicationQuit");
                }
            }
            // The loaded scene goes first, then the DontDestroyOnLoad objects that its objects may still use.
            foreach (GameObject root in Roots.OrderBy(root => root.sceneHandle == DontDestroyOnLoadScene).ToArray())
            {
                DestroyNow(root);
            }
            foreach (Object asset in Assets)
            {
                asset.isDestroyed = true;
            }
            Roots.Clear();
            Behaviours.Clear();
            Assets.Clear();
            Prefabs.Clear();
            PendingDestroys.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            Time.Reset();
            Input.Reset();
            Resources.Reset();
            PlayerPrefs.Reset();
            Application.Reset();
            SceneManager.Reset();
            pendingScene = null;
            QuitRequested = false;
            OpenedUrl = null;
            ResetScenes();
        }

        internal static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
            {
                foreach (GameObject descendant in Subtree(child.gameObject))
                {
                    yield return descendant;
                }
            }
        }

        internal static void AddRoot(GameObject go)
        {
            Roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            Roots.Remove(go);
        }

        internal static Scene GetScene(int handle)
        {
            Scene scene;
            return Scenes.TryGetValue(handle, out scene) ? scene : default(Scene);
        }

        internal static Scene ActiveScene
        {
            get { return GetScene(ActiveSceneHandle); }
        }

        /// <summary>Queues a load for the start of the next frame; false when no builder has that name.</summary>
        internal static bool RequestSceneLoad(string name)
        {
            if (!SceneBuilders.ContainsKey(name))
            {
                return false;
            }
            pendingScene = name;
            return true;
        }

        private static void ApplySceneLoad(string name)
        {
            foreach (GameObject root in Roots.ToArray())
            {
                if (root.sceneHandle != DontDestroyOnLoadScene)
                {
                    DestroyNow(root);
                }
            }
            Scenes.Remove(ActiveSceneHandle);
            Scene scene = new Scene(++lastSceneHandle, name);
            Scenes[scene.handle] = scene;
            ActiveSceneHandle = scene.handle;
            Time.OnLevelLoaded();
            try
            {
                SceneBuilders[name]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            SceneManager.OnSceneLoaded(scene);
        }

        private static void ResetScenes()
        {
            Scenes.Clear();
            Scenes[DontDestroyOnLoadScene] = new Scene(DontDestroyOnLoadScene, "DontDestroyOnLoad");
            Scene untitled = new Scene(++lastSceneHandle, string.Empty);
            Scenes[untitled.handle] = untitled;
            ActiveSceneHandle = untitled.handle;
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            PendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void RunDueDestroys()
        {
            foreach (KeyValuePair<Object, float> pending in PendingDestroys.ToArray())
            {
                if (pending.Value <= Time.time)
                {
                    PendingDestroys.Remove(pending);
                    if (Object.IsAlive(pending.Key))
                    {
                        DestroyNow(pending.Key);
                    }
                }
            }
            Behaviours.RemoveAll(b => b.isDestroyed);
        }

        /// <summary>Destroys at once: OnDisable and OnDestroy, then the object equals null.</summary>
        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            Transform transform = obj as Transform;
            if (transform != null)
            {
                Debug.LogError("Destroying the transform component is not allowed; destroy its GameObject instead.");
                return;
            }
            Component component = obj as Component;
            if (component != null)
            {
                DestroyComponent(component);
                return;
            }
            obj.isDestroyed = true;
            Assets.Remove(obj);
        }

        private static void DestroyGameObject(GameObject go)
        {
            if (go.isDestroyed)
            {
                return;
            }
            if (go.activeInHierarchy)
            {
                Lifecycle.Deactivate(go);
            }
            List<GameObject> subtree = Subtree(go).ToList();
            foreach (GameObject member in subtree)
            {
                foreach (Component component in member.components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null)
                    {
                        Coroutines.Stop(behaviour, c => true);
                        Invokes.Cancel(behaviour, null);
                        if (behaviour.awoken)
                        {
                            Lifecycle.CallMessage(behaviour, "OnDestroy");
                        }
                    }
                }
            }
            Transform parent = go.transform.parentTransform;
            if (parent != null)
            {
                parent.children.Remove(go.transform);
            }
            else
            {
                Roots.Remove(go);
            }
            foreach (GameObject member in subtree)
            {
                foreach (Component component in member.components)
                {
                    component.isDestroyed = true;
                }
                member.isDestroyed = true;
            }
        }

        private static void DestroyComponent(Component component)
        {
            if (component.isDestroyed)
            {
                return;
            }
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                Coroutines.Stop(behaviour, c => true);
                Invokes.Cancel(behaviour, null);
                if (behaviour.onEnableCalled)
                {
                    behaviour.onEnableCalled = false;
                    Lifecycle.CallMessage(behaviour, "OnDisable");
                }
                if (behaviour.awoken)
                {
                    Lifecycle.CallMessage(behaviour, "OnDestroy");
                }
            }
            component.isDestroyed = true;
            component.gameObject.components.Remove(component);
        }

        private static void CallUpdates(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours.ToArray())
            {
                if (behaviour.started && behaviour.isActiveAndEnabled)
                {
                    Lifecycle.CallMessage(behaviour, message);
                }
            }
        }

        private static string FindDefaultResourcesFolder()
        {
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                if (File.Exists(Path.Combine(dir.FullName, "Troopers.sln")))
                {
                    return Path.Combine(dir.FullName, "003_Tutorial", "Resources");
                }
            }
            return Path.Combine(AppContext.BaseDirectory, "Resources");
        }
    }
}
