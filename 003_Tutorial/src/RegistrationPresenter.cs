/*
 * Drives device registration. It listens for the view's tap, rejects an empty name with a shaking
 * warning, shows the progress HUD and asks AuthorizationController to register. On success it logs
 * analytics, loads the purchase list and tries to connect the first social connection before
 * entering the military base. A failure returns to the start scene when the device already exists,
 * and otherwise re-enables the form with a warning. Subscriptions are made in Start and removed in
 * OnDestroy or when leaving for the base.
 */
using System.Linq;
using UnityEngine;


public sealed class RegistrationPresenter : MonoBehaviour
{
    [Tooltip("View visualizing the registration.")]
    [SerializeField]
    private AuthorizationView authorizationView;


    /// <summary>
    /// These properties read GameContext.Game on every access rather than caching it.
    /// </summary>
    private Shop Shop
    {
        get { return GameContext.Game.Shop; }
    }

    private AuthorizationController AuthorizationController
    {
        get { return GameContext.Game.AuthorizationController; }
    }

    private SocialConnections SocialConnections
    {
        get { return GameContext.Game.Player.SocialConnections; }
    }

    private Game Game
    {
        get { return GameContext.Game; }
    }

    private void Start()
    {
        SubscribeToEvents();
        AnalyticLogger.LogActivateApp();
    }

    private void Update()
    {
        // Escape also matches the Android back key. The quit popup is skipped while the HUD blocks
        // input.
        if (Input.GetKeyDown(KeyCode.Escape) && !PersistentGenericSingleton<ProgressHUD>.Instance.IsInputBlocked)
        {
            PersistentGenericSingleton<CommonPopupManager>.Instance.ShowApllicationQuitPopup();
        }
    }

    private void OnDestroy()
    {
        UnsubscribeFromEvents();
    }


    private void SubscribeToEvents()
    {
        authorizationView.RegistrationButtonTap += AuthorizationView_RegistrationButtonTap;

        AuthorizationController.RegistrationSucceeded += AuthorizationController_RegistrationSucceeded;
        AuthorizationController.RegistrationFailed += AuthorizationController_RegistrationFailed;
        AuthorizationController.SocialNetworkErrorOccurred += AuthorizationController_SocialNetworkErrorOccurred;

        SocialConnections.ConnectSucceeded += SocialConnections_ConnectSucceeded;
        SocialConnections.ConnectFailed += SocialConnections_ConnectFailed;
        SocialConnections.DisconnectSucceeded += SocialConnections_DisconnectSucceeded;
    }

    private void UnsubscribeFromEvents()
    {
        AuthorizationController.RegistrationSucceeded -= AuthorizationController_RegistrationSucceeded;
        AuthorizationController.RegistrationFailed -= AuthorizationController_RegistrationFailed;
        AuthorizationController.SocialNetworkErrorOccurred -= AuthorizationController_SocialNetworkErrorOccurred;

        SocialConnections.ConnectSucceeded -= SocialConnections_ConnectSucceeded;
        SocialConnections.ConnectFailed -= SocialConnections_ConnectFailed;
        SocialConnections.DisconnectSucceeded -= SocialConnections_DisconnectSucceeded;
    }


    private void Register(string desiredArmyName)
    {
        desiredArmyName = desiredArmyName.Trim();

        // The "Registering" text is shown without a shake, as a status line while the request is
        // pending.
        var warning = Loc.GetTranslation("Registration", "Registering");
        authorizationView.ShowWarning(warning, false);

        AuthorizationController.RegisterWithDevice(desiredArmyName);
    }

    private void RepeatRegistration(string warning)
    {
        // The tap handler disabled the button, so it is turned back on before the warning asks for
        // another try.
        authorizationView.SetEnabledRegistrationButton(true);
        authorizationView.ShowWarning(warning);
    }

    private void StartGame()
    {
        AnalyticLogger.LogSuccessfulRegistration();

        Shop.LoadPurchasesList();

        ConnectAvailibleSocialConnection();
    }

    private void ConnectAvailibleSocialConnection()
    {
        // Only the first social connection is tried. When there is none, FirstOrDefault gives
        // null.
        var connection = SocialConnections.FirstOrDefault();

        // In the editor the social connect is skipped and the player goes straight to the base.
        if (connection != null 
            && !Application.isEditor)
        {
            // The HUD is hidden by the ConnectSucceeded or ConnectFailed handler. On failure the
            // handler only hides it and stays on this screen.
            PersistentGenericSingleton<ProgressHUD>.Instance.Show();
            connection.Connect();
        }
        else
        {
            GoToMilitaryBase();
        }
    }

    private void GoToStartScene()
    {
        Game.LoadScene(Scene.Start);
    }

    private void GoToMilitaryBase()
    {
        // Unsubscribing first means authorization and social events raised after leaving no longer
        // reach this presenter.
        UnsubscribeFromEvents();

        // The cast throws InvalidCastException if the current location is not an
        // UnauthorizedLocation.
        var location = (UnauthorizedLocation)Game.CurrentLocation;
        location.EnterMilitaryBase();
    }


    private void AuthorizationView_RegistrationButtonTap(string armyName)
    {
        // The view has already trimmed the name, so whitespace-only input lands in the else
        // branch.
        if (!string.IsNullOrEmpty(armyName))
        {
            PersistentGenericSingleton<ProgressHUD>.Instance.Show();
            authorizationView.SetEnabledRegistrationButton(false);
            Register(armyName);
        }
        else
        {
            var warning = Loc.GetTranslation("Registration", "NAME YOUR ARMY");
            RepeatRegistration(warning);
        }
    }


    private void AuthorizationController_RegistrationSucceeded(RegistrationSucceededEventArgs e)
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        StartGame();
    }

    /// <summary>
    /// A social network error does not block the player, who goes on to the base.
    /// </summary>
    private void AuthorizationController_SocialNetworkErrorOccurred(SocialNetworkErrorEventArgs e)
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        GoToMilitaryBase();
    }

    private void SocialConnections_ConnectFailed()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
    }

    /// <summary>
    /// A disconnect also leads on to the base.
    /// </summary>
    private void SocialConnections_DisconnectSucceeded(System.EventArgs args)
    {
        GoToMilitaryBase();
    }

    private void SocialConnections_ConnectSucceeded()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        GoToMilitaryBase();
    }


    private void AuthorizationController_RegistrationFailed(AuthorizationResponseErrorEventArgs e)
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();

        switch (e.FailureReason)
        {
            // The device is already registered, so the start scene is reloaded instead of asking
            // for a name again.
            case AuthorizationFailureReason.DeviceAlreadyExist:
                GoToStartScene();
                break;
            default:
                var warning = Loc.GetTranslation(
                    "Registration",
                    "CAN'T REGISTER NEW PLAYER");
                RepeatRegistration(warning);
                break;
        }
    }
}
