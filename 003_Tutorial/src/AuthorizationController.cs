/*
 * Picks how the player signs in and gives the game one set of login, registration and
 * social-network error events. The constructor builds one device controller and two social-network
 * controllers. It hooks their events to private handlers that raise them again on this class.
 * Login prefers a social-network controller whose network already reports a signed-in user, and
 * otherwise logs in by device. Registration goes only through the device controller. Results come
 * back only through the public events, so callers should subscribe before calling Login or
 * RegisterWithDevice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common.Configuration.Data;
using Dranera.Unity.Common.Core;

public sealed class AuthorizationController
{
    private readonly Game game;
    /// <summary>
    /// Delivers login and registration results through events that are wired up in
    /// CreateDeviceAuthController.
    /// </summary>
    private DeviceAuthorizationController deviceAuthorizationController;
    /// <summary>
    /// Keyed by network so the two properties below can look controllers up. Only the GameCenter
    /// and GooglePlay entries added in the constructor are ever stored, so indexing with any other
    /// key would throw KeyNotFoundException.
    /// </summary>
    private Dictionary<SocialNetworkName, SocialNetworkAuthorizationController> socialNetworkAuthControllers;

    public AuthorizationController(
        Game game,
        IComponentContainer componentContainer,
        SocialNetworkManager gameCenterManager,
        SocialNetworkManager googlePlaySocialNetworkManager)
    {
        this.game = game;
        this.deviceAuthorizationController = this.CreateDeviceAuthController(componentContainer);

        var gameCenterAuthorizationController = this.CreateGameCenterAuthController(game, componentContainer, gameCenterManager);
        var googlePlayAuthorizationController = CreateGooglePlayAuthController(game, componentContainer, googlePlaySocialNetworkManager);

        this.socialNetworkAuthControllers = new Dictionary<SocialNetworkName, SocialNetworkAuthorizationController>(4)
        {
            { SocialNetworkName.GameCenter, gameCenterAuthorizationController },
            { SocialNetworkName.GooglePlay, googlePlayAuthorizationController },
        };
    }

    /// <summary>
    /// Raised from the same handler for a device login and for either social-network login.
    /// </summary>
    public event Action<LoginSucceededEventArgs> LoginSucceeded;

    public event Action<AuthorizationResponseErrorEventArgs> LoginFailed;

    /// <summary>
    /// Only the device controller feeds the registration events.
    /// </summary>
    public event Action<RegistrationSucceededEventArgs> RegistrationSucceeded;

    public event Action<AuthorizationResponseErrorEventArgs> RegistrationFailed;

    /// <summary>
    /// Carries errors from the social-network controllers only. Device failures arrive through
    /// LoginFailed or RegistrationFailed instead.
    /// </summary>
    public event Action<SocialNetworkErrorEventArgs> SocialNetworkErrorOccurred;

    public SocialNetworkAuthorizationController GameCenterAuthorizationController
    {
        get { return this.socialNetworkAuthControllers[SocialNetworkName.GameCenter]; }
    }

    public SocialNetworkAuthorizationController GooglePlayAuthorizationController
    {
        get { return this.socialNetworkAuthControllers[SocialNetworkName.GooglePlay]; }
    }

    /// <summary>
    /// True while the device controller or any social-network controller reports a request in
    /// flight. For example, a device login started by Login keeps this true until its flow reports
    /// success or failure.
    /// </summary>
    public bool IsAuthorizationInProgress
    {
        get
        {
            var deviceAuthControllerInProgress = this.deviceAuthorizationController.IsAuthorizationInProgress;

            return deviceAuthControllerInProgress
                   || this.socialNetworkAuthControllers.Any(pair => pair.Value.IsAuthorizationInProgress);
        }
    }

    /// <summary>
    /// Starts one login. It uses the controller that CollectionExtensions.Random picks from those
    /// whose network already has a signed-in user. When that helper returns null, it logs in by
    /// device instead.
    /// </summary>
    public void Login()
    {
        var availableController = this.GetAvailableForLoginSocialNetworkAuthorizationController();
        if (availableController != null)
        {
            availableController.Login();
        }
        else
        {
            this.LoginWithDevice();
        }
    }

    public void RegisterWithDevice(string armyName)
    {
        // Registration always takes the device path and passes the game's push id alongside the
        // army name.
        this.deviceAuthorizationController.Register(armyName, this.game.PushwooshId);
    }

    private DeviceAuthorizationController CreateDeviceAuthController(IComponentContainer componentContainer)
    {
        // Each of the three factory methods asks the container for an IAuthorizationComponent
        // under its own key.
        var authComponent = componentContainer.GetComponent<IAuthorizationComponent>("DEVICE_COMPONENT");
        var controller = new DeviceAuthorizationController(authComponent);

        // These subscriptions route device results into this class's events. Only the device path
        // has registration handlers attached.
        controller.LoginSucceeded += AuthorizationController_LoginSucceeded;
        controller.LoginFailed += AuthorizationController_LoginFailed;
        controller.RegistrationSucceeded += AuthorizationController_RegistrationSucceeded;
        controller.RegistrationFailed += AuthorizationController_RegistrationFailed;

        return controller;
    }

    private SocialNetworkAuthorizationController CreateGameCenterAuthController(Game game, IComponentContainer componentContainer,
        SocialNetworkManager gameCenterManager)
    {
        var authComponent = componentContainer.GetComponent<IAuthorizationComponent>("GAMECENTER_COMPONENT");
        var controller = new SocialNetworkAuthorizationController(game, gameCenterManager, authComponent, new GameCenterConfiguration());

        // Only login and error events are forwarded from a social-network controller.
        controller.LoginSucceeded += AuthorizationController_LoginSucceeded;
        controller.LoginFailed += AuthorizationController_LoginFailed;
        controller.ErrorOccurred += AuthorizationController_ErrorOccurred;

        return controller;
    }

    private SocialNetworkAuthorizationController CreateGooglePlayAuthController(Game game, IComponentContainer componentContainer,
        SocialNetworkManager googlePlaySocialNetworkManager)
    {
        var authComponent = componentContainer.GetComponent<IAuthorizationComponent>("GOOGLE_PLAY_COMPONENT");
        var controller = new SocialNetworkAuthorizationController(game, googlePlaySocialNetworkManager, authComponent, new GooglePlayConfiguration());

        controller.LoginSucceeded += AuthorizationController_LoginSucceeded;
        controller.LoginFailed += AuthorizationController_LoginFailed;
        controller.ErrorOccurred += AuthorizationController_ErrorOccurred;

        return controller;
    }

    private void LoginWithDevice()
    {
        this.deviceAuthorizationController.Login(this.game.PushwooshId);
    }

    private SocialNetworkAuthorizationController GetAvailableForLoginSocialNetworkAuthorizationController()
    {
        // Collects every controller whose network reports a signed-in user. The capacity equals
        // the dictionary size, which is two here.
        var users = new List<SocialNetworkAuthorizationController>(this.socialNetworkAuthControllers.Count);

        foreach (var userPair in this.socialNetworkAuthControllers)
        {
            if (userPair.Value.IsLoggedInSocialNetwork)
            {
                users.Add(userPair.Value);
            }
        }

        // An empty list is passed on as well. Login treats a null return as the cue to log in by
        // device.
        return CollectionExtensions.Random(users);
    }

    /// <summary>
    /// Subscribers are notified first and the analytics login is logged afterwards. If a subscriber
    /// throws, the analytics call is skipped.
    /// </summary>
    private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
    {
        this.OnLoginSucceeded(e);
        AnalyticLogger.LogLogin();
    }

    private void AuthorizationController_LoginFailed(AuthorizationResponseErrorEventArgs e)
    {
        this.OnLoginFailed(e);
    }

    private void AuthorizationController_RegistrationSucceeded(RegistrationSucceededEventArgs e)
    {
        this.OnRegistrationSucceeded(e);
    }

    private void AuthorizationController_RegistrationFailed(AuthorizationResponseErrorEventArgs e)
    {
        this.OnRegistrationFailed(e);
    }

    private void AuthorizationController_ErrorOccurred(SocialNetworkErrorEventArgs e)
    {
        this.OnSocialNetworkErrorOccurred(e);
    }

    /// <summary>
    /// Copying the delegate to a local keeps the null check and the call on the same value, even if
    /// a subscriber detaches in between. The other raisers below use the same pattern.
    /// </summary>
    private void OnLoginSucceeded(LoginSucceededEventArgs e)
    {
        var handler = this.LoginSucceeded;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void OnLoginFailed(AuthorizationResponseErrorEventArgs e)
    {
        var handler = this.LoginFailed;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void OnRegistrationSucceeded(RegistrationSucceededEventArgs e)
    {
        var handler = this.RegistrationSucceeded;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void OnRegistrationFailed(AuthorizationResponseErrorEventArgs e)
    {
        var handler = this.RegistrationFailed;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void OnSocialNetworkErrorOccurred(SocialNetworkErrorEventArgs e)
    {
        var handler = this.SocialNetworkErrorOccurred;
        if (handler != null)
        {
            handler(e);
        }
    }
}
