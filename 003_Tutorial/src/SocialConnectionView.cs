/*
 * Displays one social network connection with connect or disconnect buttons, a motivation message,
 * the network icon and name, and leaderboard and achievements buttons. Setup stores the
 * connection, subscribes to its connect and disconnect events when it is not null, and updates
 * which parts are visible; a null connection hides every social item. Connecting shows the
 * progress HUD, and each connection result hides it, refreshes the view and raises
 * SocialViewChanged. Clear removes the connection subscriptions.
 */
using System;
using Dranera.Troopers.Communication;
using UnityEngine;

public class SocialConnectionView : MonoBehaviour
{
    /// <summary>
    /// A null value means there is no social connection. UpdateViewState and UpdateSocialIcons both
    /// check for it.
    /// </summary>
    private SocialConnection connection;

    [SerializeField]
    private UIEventButton achievementsButton;

    [SerializeField]
    private UIEventButton connectButton;

    [SerializeField]
    private UILabel connectMessage;

    [SerializeField]
    private GameObject connectMessageRoot;

    [SerializeField]
    private UILabel connectName;

    [SerializeField]
    private UIEventButton disconnectButton;

    [SerializeField]
    private UIEventButton leaderboardButton;

    [SerializeField]
    private UISprite networkIcon;

    [SerializeField]
    private GameObject socialFeaturesRoot;

    [SerializeField]
    private GameObject socialButtonsRoot;

    [SerializeField]
    private UISprite leaderboardIcon;

    [SerializeField]
    private UISprite achievementsIcon;

    public event Action SocialViewChanged;
    public event Action LeaderboardButtonClicked;
    public event Action AchievementsButtonClicked;

    private void Awake()
    {
        connectButton.Click += ConnectButton_Click;
        disconnectButton.Click += DisconnectButton_Click;
        leaderboardButton.Click += LeaderboardButton_Click;
        achievementsButton.Click += AchievementsButton_Click;
    }

    public void Clear()
    {
        // Clear only unsubscribes. The field keeps its value until the next Setup replaces it.
        if (connection != null)
        {
            RemoveEventHandlers();
        }
    }

    public void Setup(SocialConnection connection)
    {
        // Stored even when null, so UpdateViewState hides the social items.
        this.connection = connection;

        if (connection != null)
        {
            AddEventHandlers();
            SetupItems();
        }

        UpdateViewState();
    }

    private void AchievementsButton_Click()
    {
        OnAchievementsButtonClicked();
    }

    private void ConnectButton_Click()
    {
        StartConnect();
    }

    private void Connection_ConnectFailed()
    {
        // Failure, success and disconnect all run the same refresh, so after each result the view
        // reflects IsConnected.
        UpdateViewState();
        OnSocialViewChanged();

        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
    }

    private void Connection_ConnectSucceeded()
    {
        UpdateViewState();
        OnSocialViewChanged();

        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
    }

    /// <summary>
    /// The event arguments are not used.
    /// </summary>
    private void Connection_DisconnectSucceeded(EventArgs obj)
    {
        UpdateViewState();
        OnSocialViewChanged();

        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
    }

    private void DisconnectButton_Click()
    {
        // No HUD is shown for disconnecting, but Connection_DisconnectSucceeded still hides it.
        connection.Disconnect();
    }

    private void LeaderboardButton_Click()
    {
        OnLeaderboardButtonClicked();
    }

    private void AddEventHandlers()
    {
        connection.ConnectSucceeded += Connection_ConnectSucceeded;
        connection.ConnectFailed += Connection_ConnectFailed;
        connection.DisconnectSucceeded += Connection_DisconnectSucceeded;
    }

    private void RemoveEventHandlers()
    {
        connection.ConnectSucceeded -= Connection_ConnectSucceeded;
        connection.ConnectFailed -= Connection_ConnectFailed;
        connection.DisconnectSucceeded -= Connection_DisconnectSucceeded;
    }

    private void SetupItems()
    {
        networkIcon.TrySetSpritePicture(connection.SocialNetworkInfo.IconName, true);
        connectMessage.text = connection.SocialNetworkInfo.ConnectionMotivationText;
        connectName.text = connection.SocialNetworkInfo.LocalizedName;
    }

    private void StartConnect()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Show();
        connection.Connect();
    }

    private void UpdateViewState()
    {
        if (connection != null)
        {
            socialButtonsRoot.SetActive(true);

            // When connected, the disconnect button and social features are shown. When not
            // connected, the connect button and motivation message are shown.
            bool isConnected = connection.IsConnected;

            connectButton.gameObject.SetActive(!isConnected);
            disconnectButton.gameObject.SetActive(isConnected);
            connectMessageRoot.SetActive(!isConnected);
            socialFeaturesRoot.SetActive(isConnected);

            UpdateSocialIcons();
        }
        else
        {
            HideAllSocialItems();
        }
    }

    private void HideAllSocialItems()
    {
        socialButtonsRoot.SetActive(false);
        connectMessageRoot.SetActive(false);
        socialFeaturesRoot.SetActive(false);
    }

    private void UpdateSocialIcons()
    {
        if (connection == null)
        {
            return;
        }

        switch (connection.SocialNetworkInfo.Name)
        {
            // Facebook hides both icons. Google and GooglePlay show the Google achievements and
            // leaderboard sprites.
            case SocialNetworkName.Facebook :
                achievementsIcon.gameObject.SetActive(false);
                leaderboardIcon.gameObject.SetActive(false);

                break;
            case SocialNetworkName.GooglePlay :
            case SocialNetworkName.Google :
                achievementsIcon.TrySetSpritePicture("IconGoogleAchievements", false);
                leaderboardIcon.TrySetSpritePicture("IconGoogleLeaderboard", false);

                achievementsIcon.gameObject.SetActive(true);
                leaderboardIcon.gameObject.SetActive(true);

                break;
            default :
                // Any network other than Facebook or Google (Play) throws, so a new network needs its
                // own case here.
                throw new ArgumentOutOfRangeException();
        }
    }

    private void OnSocialViewChanged()
    {
        Action handler = SocialViewChanged;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnLeaderboardButtonClicked()
    {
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
}
