using UnityEngine;

/// <summary>
/// A settings asset of which the game holds one, loaded from "Configuration/&lt;class name&gt;" in the
/// resources; without the asset, the class's own defaults are used.
/// </summary>
public abstract class ScriptableSingleton<T> : ScriptableObject where T : ScriptableObject
{
    private const string AssetFolder = "Configuration/";

    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load<T>(AssetFolder + typeof(T).Name);
                if (instance == null)
                {
                    Logger.LogWarning(string.Format("The asset {0}{1} is not in the resources: its defaults are used.", AssetFolder, typeof(T).Name), "CONFIGURATION");
                    instance = CreateInstance<T>();
                }
            }

            return instance;
        }
    }
}
