// Stand-in for the Unity engine: SceneManager, Scene and LoadSceneMode (scenes built by the host's builders).
using System;
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    /// <summary>How a scene is loaded.</summary>
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    /// <summary>A loaded scene.</summary>
    public struct Scene
    {
        internal Scene(int handle, string name)
        {
            this.handle = handle;
            this.name = name;
        }

        internal int handle { get; private set; }

        public string name { get; private set; }

        public override string ToString()
        {
            return name;
        }
    }

    /// <summary>
    /// Loads scenes: the load happens at the start of the next frame, destroys the scene's roots (not the
    /// DontDestroyOnLoad ones) and runs the builder that the host registered under that name.
    /// </summary>
    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return Engine.ActiveScene;
        }

        public static void LoadScene(string sceneName)
        {
            if (!Engine.RequestSceneLoad(sceneName))
            {
                Debug.LogError(string.Format(
                    "Scene '{0}' couldn't be loaded because it has not been added to the build settings.", sceneName));
            }
        }

        internal static void OnSceneLoaded(Scene scene)
        {
            Action<Scene, LoadSceneMode> handler = sceneLoaded;
            if (handler == null)
            {
                return;
            }
            foreach (Action<Scene, LoadSceneMode> single in handler.GetInvocationList())
            {
                try
                {
                    single(scene, LoadSceneMode.Single);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static void Reset()
        {
            sceneLoaded = null;
        }
    }
}
