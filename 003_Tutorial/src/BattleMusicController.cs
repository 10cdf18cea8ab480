/// <summary>
/// Runs two music channels in a scene. Start plays the scene's map track on Channel1,
/// StartBattleMusic layers the battle track on Channel2 and fades it in, and StopBattleMusic fades
/// Channel2 back to 0, leaving Channel1 untouched.
/// </summary>
public sealed class BattleMusicController : Singleton<BattleMusicController>
{
    private const float MusicFadeTime = 2.0f;

    private Scene LoadedScene
    {
        get
        {
            return PersistentGenericSingleton<SceneLoadingController>.Instance.LoadedScene;
        }
    }

    private AudioController AudioController
    {
        get
        {
            return PersistentGenericSingleton<AudioController>.Instance;
        }
    }

    void Start()
    {
        AudioController.PlayMusic(AudioKeys.GetMusicKeyByScene(LoadedScene), AudioController.Channels.Channel1);
    }

    /// <summary>
    /// Channel2 is set to 0 at once so the new track starts silent and is synchronized with
    /// Channel1, then it rises to 1 over MusicFadeTime. GetBattleMusicByScene throws outside the
    /// six map scenes.
    /// </summary>
    public void StartBattleMusic()
    {
        AudioController.FadeChannel(AudioController.Channels.Channel2, 0.0f, 0.0f);
        AudioController.PlayMusic(AudioKeys.GetBattleMusicByScene(LoadedScene), AudioController.Channels.Channel2);
        AudioController.SynchronizeChannels(AudioController.Channels.Channel2, AudioController.Channels.Channel1);
        AudioController.FadeChannel(AudioController.Channels.Channel2, 1.0f, MusicFadeTime);
    }

    public void StopBattleMusic()
    {
        AudioController.FadeChannel(AudioController.Channels.Channel2, 0.0f, MusicFadeTime);
    }
}
