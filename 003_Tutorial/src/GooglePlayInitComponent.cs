/*
 * Sets up Google Play Games sign-in before startup continues. In the editor while playing it is
 * marked done at once. Otherwise the game config decides, from the device locale's country code
 * and the operating system, whether Google Play is offered. If it is, the platform is configured
 * with the profile scope and a silent sign-in is started.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;

using UnityEngine;

public class GooglePlayInitComponent : MonoBehaviour, IGameInitComponent
{
    public bool IsInitialized { get; private set; }

    public void Initialize()
    {
        if (Application.isEditor && Application.isPlaying)
        {
            IsInitialized = true;
            return; // Actual on swithing platform to android in unity editor.
        }

        GameConfigProvider configProvider = new GameConfigProvider();
        string locale = DeviceLocationWrapper.GetDeviceLocaleCountryCode();
        string operatingSystem = SystemInfo.operatingSystem;
        bool isSocialEnabled = configProvider.IsSocialNetworkAvailable(SocialNetworkName.GooglePlay, locale, operatingSystem);
        if (isSocialEnabled)
        {
            var config = new PlayGamesClientConfiguration.Builder().AddOauthScope("profile").Build();
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Instance.Authenticate(SessionSilentWokeUp, true);
        }
        else
        {
            IsInitialized = true;
        }
    }

    private void SessionSilentWokeUp(bool isAuthentificated)
    {
        Logger.Log("Initialization: SessionSilentWokeUp isAuthentificated " + isAuthentificated, LogCategory.Social);
        // Startup continues whether or not the silent sign-in succeeded.
        IsInitialized = true;
    }
}
