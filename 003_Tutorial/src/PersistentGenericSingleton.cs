using UnityEngine;

/// <summary>
/// A component of which the game holds one that outlives scene loads: the first one to wake is kept
/// and any later one is destroyed.
/// </summary>
public abstract class PersistentGenericSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }

            return instance;
        }
    }

    protected virtual void Awake()
    {
        if (instance == null || instance == this)
        {
            instance = this as T;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Logger.LogWarning(string.Format("A second {0} is destroyed: {1}.", typeof(T).Name, name));
            Destroy(gameObject);
        }
    }
}
