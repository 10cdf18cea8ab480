using UnityEngine;

/// <summary>
/// A component of which the game holds one that outlives scene loads, made on its own game object
/// when first asked for.
/// </summary>
public abstract class LazyPersistentSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    var gameObject = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(gameObject);
                    instance = gameObject.AddComponent<T>();
                }
            }

            return instance;
        }
    }

    /// <summary>
    /// Called by the engine before it quits; subclasses save their state here.
    /// </summary>
    protected virtual void OnApplicationQuit()
    {
    }
}
