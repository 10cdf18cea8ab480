using UnityEngine;

/// <summary>
/// A component of which a scene holds one, made on its own game object when first asked for.
/// </summary>
public abstract class LazySingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();
            }

            return instance;
        }
    }
}
