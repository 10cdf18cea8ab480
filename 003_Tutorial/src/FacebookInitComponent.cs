/*
 * Reports initialized once the Facebook SDK is ready: at once if it is already set up, otherwise
 * from the Init callback, and also when Init throws, after logging, so a failed SDK start does not
 * hold up startup.
 */
using Facebook.Unity;
using UnityEngine;

public class FacebookInitComponent : MonoBehaviour, IGameInitComponent
{
    public bool IsInitialized { get; private set; }

    public void Initialize()
    {
        if (FB.IsInitialized)
        {
            InitCallback();
            return;
        }

        try
        {
            FB.Init(InitCallback);
        }
        catch (System.Exception e)
        {
            Logger.LogError(string.Format($"Facebook init failed with message : {e.Message}.", LogCategory.Social));
            InitCallback();
        }
    }

    private void InitCallback()
    {
        IsInitialized = true;
    }
}
