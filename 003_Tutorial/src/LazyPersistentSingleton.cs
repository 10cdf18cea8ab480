using UnityEngine;

/// <summary>
/// A component of which the game holds one that outlives scene loads, made on its own game object
/// when first asked for; none is made while the application quits.
/// </summary>
public abstract class LazyPersistentSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;
    private static bool isApplicationQuitting;

    public static T Instance
    {
        get
        {
            if (instance == null && !isApplicationQuitting)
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

    protected virtual void OnApplicationQuit()
    {
        isApplicationQuitting = true;
    }
}
