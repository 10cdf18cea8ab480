/*
 * Settings screen. It shows a version label, audio toggles backed by AudioController, buttons for
 * sending a report, opening a community page and resetting progress, the army rename view and the
 * social connection view. Awake reads the current audio state into the toggles before hooking
 * their change handlers. It also forwards social view events through this view's own ViewChanged,
 * LeaderboardButtonClicked and AchievementsButtonClicked events. Setup hands the player name and
 * connection to the child views, and Clear detaches the social view.
 */
using System;
using Dranera.Troopers.Communication;
using Dranera.Unity.Common.Core;
using UnityEngine;

public class SettingsView : MonoBehaviour
{
    [Tooltip("Label with info about version.")]
    [SerializeField]
    private UILabel versionLabel;

    [Tooltip("Toggle button for music.")]
    [SerializeField]
    private UIToggle musicToggle;

    [Tooltip("Toggle button for SFX.")]
    [SerializeField]
    private UIToggle soundToggle;

    [Tooltip("Send report button.")]
    [SerializeField]
    private UIEventButton sendReportButton;

    [Tooltip("Join facebook button.")]
    [SerializeField]
    private UIEventButton joinFacebookButton;

    [Tooltip("Reset game progress button.")]
    [SerializeField]
    private UIEventButton resetGameProgressButton;

    [Tooltip("Army rename view.")]
    [SerializeField]
    private PlayerRenameView armyRenameView;

    [Tooltip("Social connection view.")]
    [SerializeField]
    private SocialConnectionView socialConnectionView;

    public event Action ViewChanged;
    public event Action LeaderboardButtonClicked;
    public event Action AchievementsButtonClicked;

    private void Awake()
    {
        versionLabel.text = string.Format("Version: {0}", ConfigurationManager<AppConfiguration>.Configuration.Version);

        // The toggle values are set before the onChange handlers are added, so initializing them
        // does not write back to AudioController.
        soundToggle.value = PersistentGenericSingleton<AudioController>.Instance.SoundEnabled;
        musicToggle.value = PersistentGenericSingleton<AudioController>.Instance.MusicEnabled;

        EventDelegate.Add(soundToggle.onChange, SoundStateChanged);
        EventDelegate.Add(musicToggle.onChange, MusicStateChanged);

        sendReportButton.Click += SendReportButton_Click;
        joinFacebookButton.Click += JoinFacebookButton_Click;
        resetGameProgressButton.Click += ResetGameProgressButton_Click;

        socialConnectionView.SocialViewChanged += SocialConnectionView_SocialViewChanged;
        socialConnectionView.AchievementsButtonClicked += SocialConnectionView_AchievementsButtonClicked;
        socialConnectionView.LeaderboardButtonClicked += SocialConnectionView_LeaderboardButtonClicked;

        // Hides the reset button's parent, so the reset option is not visible even though its
        // click handler is wired.
        resetGameProgressButton.transform.parent.gameObject.SetActive(false);

        // The version text is filled above, but the label itself is hidden.
        versionLabel.gameObject.SetActive(false);
    }

    public void Setup(PlayerName playerName, SocialConnection socialConnection)
    {
        armyRenameView.SetPlayerName(playerName);
        socialConnectionView.Setup(socialConnection);
    }

    public void Clear()
    {
        socialConnectionView.Clear();
    }

    private void MusicStateChanged()
    {
        PersistentGenericSingleton<AudioController>.Instance.MusicEnabled = musicToggle.value;

        // Only turning music off sets the PlayerPrefs flag, and only the first time. The key stays
        // 1 afterwards, because turning music back on does not clear it.
        if (musicToggle.value == false)
        {
            if (PlayerPrefs.GetInt("LogMusicOffLogged", 0) == 0)
            {
                PlayerPrefs.SetInt("LogMusicOffLogged", 1);
            }
        }
    }

    private void SoundStateChanged()
    {
        PersistentGenericSingleton<AudioController>.Instance.SoundEnabled = soundToggle.value;

        if (soundToggle.value == false)
        {
            // Uses the same once-only flag pattern as music, with its own key.
            if (PlayerPrefs.GetInt("LogSoundFxLogged", 0) == 0)
            {
                PlayerPrefs.SetInt("LogSoundFxLogged", 1);
            }
        }
    }

    private void ShowOfferResetGameProgressPopup()
    {
        string title = Loc.GetTranslation("PopupSettings", "ResetConfirmationTitle");
        string buttonText = Loc.GetTranslation("PopupSettings", "ResetConfirmationButtonText");
        string key = Loc.GetTranslation("PopupSettings", "ResetConfirmationKey");

        // The confirmation text embeds the localized key, which is also passed to the captcha
        // dialog.
        string msg = string.Format(Loc.GetTranslation("PopupSettings", "ResetConfirmationText"), key);
        Action<DialogResult> action = result =>
            {
                // Progress is reset only on Yes.
                if (result == DialogResult.Yes)
                {
                    GameContext.Game.Player.ResetGameProgress();
                }
            };

        PopupManager.ShowActionConfirmationDialogWithCaptcha(title, msg, buttonText, key, action);
    }

    private void JoinFacebookButton_Click()
    {
        Application.OpenURL("https://community.example/game/");
    }

    private void SendReportButton_Click()
    {
        PersistentGenericSingleton<IssueEmailReporter>.Instance.SendEmailReport();
    }

    private void ResetGameProgressButton_Click()
    {
        ShowOfferResetGameProgressPopup();
    }

    private void SocialConnectionView_LeaderboardButtonClicked()
    {
        OnLeaderboardButtonClicked();
    }

    private void SocialConnectionView_AchievementsButtonClicked()
    {
        OnAchievementsButtonClicked();
    }

    private void OnLeaderboardButtonClicked()
    {
        // Copies the delegate to a local before the null check, so a handler removed between the
        // check and the call cannot cause a null invocation.
        Action handler = LeaderboardButtonClicked;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnAchievementsButtonClicked()
    {
        Action handler = AchievementsButtonClicked;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnViewChanged()
    {
        Action handler = ViewChanged;
        if (handler != null)
        {
            handler();
        }
    }

    private void SocialConnectionView_SocialViewChanged()
    {
        // Social view changes become this view's ViewChanged, which PopupSettings uses to redraw.
        OnViewChanged();
    }
}
