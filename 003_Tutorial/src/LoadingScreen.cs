using UnityEngine;

/// <summary>
/// The full-screen loading view shown while the game connects or loads a scene.
/// </summary>
public sealed class LoadingScreen : PersistentGenericSingleton<LoadingScreen>
{
    [SerializeField]
    [Tooltip("Root object of the loading view.")]
    private GameObject view;

    public void Show()
    {
        view.SetActive(true);
    }

    public void Hide()
    {
        view.SetActive(false);
    }
}
