using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the game's scenes by their Scene name and tells when one has loaded; keeps which one is
/// loaded. The loading screen that covers a load is the LoadingScreen.
/// </summary>
public sealed class SceneLoadingController : PersistentGenericSingleton<SceneLoadingController>, ISceneLoadingController
{
    public event Action SceneLoaded;

    /// <summary>
    /// Whether the loaded scene is the start scene, the only one the game may start from.
    /// </summary>
    public bool IsStartScene
    {
        get { return LoadedScene == global::Scene.Start; }
    }

    /// <summary>
    /// The loaded scene; Unknown for a scene that is not one of the game's.
    /// </summary>
    public global::Scene LoadedScene
    {
        get { return ParseScene(SceneManager.GetActiveScene().name); }
    }

    protected override void Awake()
    {
        base.Awake();

        if (Instance == this)
        {
            SceneManager.sceneLoaded += SceneManager_SceneLoaded;
        }
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            SceneManager.sceneLoaded -= SceneManager_SceneLoaded;
        }
    }

    public void LoadScene(global::Scene scene)
    {
        Logger.Log(string.Format("Loading scene {0}.", scene));
        SceneManager.LoadScene(scene.ToString());
    }

    public void ShowLoadingScreen()
    {
        PersistentGenericSingleton<LoadingScreen>.Instance.Show();
    }

    public void HideLoadingScreen()
    {
        PersistentGenericSingleton<LoadingScreen>.Instance.Hide();
    }

    private static global::Scene ParseScene(string sceneName)
    {
        global::Scene scene;
        if (!string.IsNullOrEmpty(sceneName) && Enum.TryParse(sceneName, out scene) && Enum.IsDefined(typeof(global::Scene), scene))
        {
            return scene;
        }

        return global::Scene.Unknown;
    }

    private void SceneManager_SceneLoaded(UnityEngine.SceneManagement.Scene scene, LoadSceneMode mode)
    {
        var handler = SceneLoaded;
        if (handler != null)
        {
            handler();
        }
    }
}
