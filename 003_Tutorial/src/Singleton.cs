using UnityEngine;

/// <summary>
/// A component of which a scene holds one: Instance is the one in the loaded scene, or null.
/// </summary>
public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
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
        if (instance == null)
        {
            instance = this as T;
        }
        else if (instance != this)
        {
            Logger.LogWarning(string.Format("A second {0} is in the scene: {1}.", typeof(T).Name, name));
        }
    }
}
