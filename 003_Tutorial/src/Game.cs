using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Unity.Scheduler;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;

/// <summary>
/// The running game: the player with the controllers and the shop around it, the server address,
/// and the location that the player is in. It moves the player between locations and loads their
/// scenes, and completes the player's timed processes on each metronome tick.
/// </summary>
public sealed class Game
{
    private const string GAME_TAG = "GAME";

    private readonly ISceneLoadingController sceneLoadingController;
    private readonly IMetronome metronome;
    private readonly RewardedVideoCollection rewardedVideoCollection;
    private readonly InAppPurchasesManager inAppPurchasesManager;

    public Game(ISceneLoadingController sceneLoadingController, IRestClient restClient, IComponentContainer componentContainer, IMetronome metronome)
    {
        AssertUtils.NotNull(sceneLoadingController, "sceneLoadingController");
        AssertUtils.NotNull(restClient, "restClient");
        AssertUtils.NotNull(componentContainer, "componentContainer");
        AssertUtils.NotNull(metronome, "metronome");

        this.sceneLoadingController = sceneLoadingController;
        this.metronome = metronome;
        ComponentContainer = componentContainer;

        AchievementsController = new AchievementsController();
        AuthorizationController = new AuthorizationController(this, componentContainer, SocialNetworkManager.GameCenterManager, SocialNetworkManager.GooglePlayManager);
        rewardedVideoCollection = new RewardedVideoCollection(new IRewardedVideoProvider[] { new RewardedVideoAdsProvider() });
        // The player subscribes to the authorization events in its constructor, so it hears the
        // first login before the purchases manager and the start screen do.
        Player = new Player(componentContainer, AuthorizationController, rewardedVideoCollection, AchievementsController);

        var shopComponent = componentContainer.GetComponent<IShopComponent>();
        inAppPurchasesManager = new InAppPurchasesManager(Player, shopComponent, AuthorizationController);
        Shop = new Shop(inAppPurchasesManager, CreateProductsManagers(shopComponent), shopComponent);
        LeaderboardsController = new LeaderboardsController(Player);

        sceneLoadingController.SceneLoaded += SceneLoadingController_SceneLoaded;
        metronome.Tick += Metronome_Tick;
    }

    public event Action CommunicationInitialized;

    /// <summary>
    /// Raised before the current location is replaced, while it is still the current one.
    /// </summary>
    public event Action LocationWillChanged;

    public IComponentContainer ComponentContainer { get; private set; }

    public Player Player { get; private set; }

    public Location CurrentLocation { get; private set; }

    public AuthorizationController AuthorizationController { get; private set; }

    public Shop Shop { get; private set; }

    public AchievementsController AchievementsController { get; private set; }

    public LeaderboardsController LeaderboardsController { get; private set; }

    /// <summary>
    /// The game server's address; null until InitializeCommunicationWithServer has succeeded.
    /// </summary>
    public string ServerUrl { get; private set; }

    /// <summary>
    /// The push service's hardware id of this device, sent with sign-in; null while the device has
    /// none.
    /// </summary>
    public string PushwooshId { get; private set; }

    /// <summary>
    /// Asks the start service for the game server's address of this client version, then raises
    /// CommunicationInitialized. A refusal (outdated client) is handled by the operation's failure
    /// handler.
    /// </summary>
    public void InitializeCommunicationWithServer()
    {
        var startupComponent = ComponentContainer.GetComponent<IStartupComponent>();
        var operation = startupComponent.GetServerUrl(ConfigurationManager<AppConfiguration>.Configuration.Version, DeviceIdentity.GetDeviceId());
        operation.Succeeded += GetServerUrl_Succeeded;
        operation.Send();
    }

    /// <summary>
    /// Enters the location in the scene that is loaded now.
    /// </summary>
    public void ChangeLocation(Location location)
    {
        SetLocation(location);
    }

    public void ChangeLocation(Location location, Scene scene)
    {
        ChangeLocation(location, scene, true);
    }

    /// <summary>
    /// Enters the location and loads its scene, behind the loading screen when showLoadingScreen
    /// is set.
    /// </summary>
    public void ChangeLocation(Location location, Scene scene, bool showLoadingScreen)
    {
        SetLocation(location);
        if (showLoadingScreen)
        {
            sceneLoadingController.ShowLoadingScreen();
        }

        LoadScene(scene);
    }

    public void ChangeLocation(Location location, string sceneName)
    {
        ChangeLocation(location, ParseScene(sceneName));
    }

    public void ChangeLocation(Location location, string sceneName, bool showLoadingScreen)
    {
        ChangeLocation(location, ParseScene(sceneName), showLoadingScreen);
    }

    /// <summary>
    /// Loads the scene and stays in the current location.
    /// </summary>
    public void LoadScene(Scene scene)
    {
        Logger.Log(string.Format("Load scene {0}.", scene), GAME_TAG);
        sceneLoadingController.LoadScene(scene);
    }

    /// <summary>
    /// Takes the game back to its start: the start scene, whose start-up builds a fresh game that
    /// signs in again and reloads the player's state from the server. A progress HUD that the
    /// failed request left up goes.
    /// </summary>
    public void RefreshState()
    {
        Logger.Log("Refresh the game state: back to the start scene.", GAME_TAG);
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        ChangeLocation(new UnauthorizedLocation(this), Scene.Start, true);
    }

    /// <summary>
    /// Stops this game's work on shared services once another game has replaced it.
    /// </summary>
    internal void Release()
    {
        metronome.Tick -= Metronome_Tick;
        sceneLoadingController.SceneLoaded -= SceneLoadingController_SceneLoaded;
        inAppPurchasesManager.PurchaseManager.Release();
    }

    internal void SetPushwooshId(string pushwooshId)
    {
        PushwooshId = pushwooshId;
    }

    private static Scene ParseScene(string sceneName)
    {
        AssertUtils.NotEmpty(sceneName, "sceneName");

        return (Scene)Enum.Parse(typeof(Scene), sceneName);
    }

    /// <summary>
    /// BugReporter's writers exist only outside the editor (GameInitializationBehaviour initializes it
    /// there), so the editor keeps its own log.
    /// </summary>
    private static void ConfigureLogging(ServerUrlData.ClientLoggingData loggingData)
    {
        if (loggingData == null || UnityEngine.Application.isEditor)
        {
            return;
        }

        if (loggingData.LocalLoggerData != null)
        {
            BugReporter.ConfigureLocalLogging(ParseLogLevel(loggingData.LocalLoggerData.LevelMin));
        }

        var remote = loggingData.RemoteLoggerData;
        if (remote != null)
        {
            BugReporter.ConfigureRemoteLogging(ParseLogLevel(remote.LevelMin), remote.SupportedClientVersions ?? new List<string>(), remote.MessagesToFilter ?? new List<string>());
        }
    }

    private static LogLevel ParseLogLevel(string level)
    {
        LogLevel result;
        if (string.IsNullOrEmpty(level) || !Enum.TryParse(level, true, out result))
        {
            Logger.LogWarning(string.Format("Unknown log level '{0}': errors only.", level), GAME_TAG);
            return LogLevel.Error;
        }

        return result;
    }

    private IList<ShopProductsManager> CreateProductsManagers(IShopComponent shopComponent)
    {
        var advertisementComponent = ComponentContainer.GetComponent<IAdvertisementComponent>();

        return new List<ShopProductsManager>
        {
            new AdvertisementProductsManager(Player.AdRewardProgress, rewardedVideoCollection, advertisementComponent),
            new CashProductsManager(Player, shopComponent),
            new ChestProductsManager(Player.ChestSaleProgress, shopComponent),
            new DraftCardProductsManager(Player.DraftCardSaleProgress, shopComponent),
            new EquipmentProductsManager(Player.EquipmentSaleProgress, shopComponent, Player.GetInventoryAccess<EquipmentItem>()),
            new GoldProductsManager(inAppPurchasesManager, Player, shopComponent),
            new OfferProductsManager(Player.OfferProgress, inAppPurchasesManager, Player, shopComponent)
        };
    }

    private void SetLocation(Location location)
    {
        AssertUtils.NotNull(location, "location");

        OnLocationWillChanged();
        Logger.Log(string.Format("Location: {0}.", location.GetType().Name), GAME_TAG);
        CurrentLocation = location;
    }

    private void GetServerUrl_Succeeded(ServerUrlEventArgs e)
    {
        ServerUrl = e.ServerUrlData.Uri;
        Logger.Log(string.Format("Game server: {0}.", ServerUrl), GAME_TAG);
        AnalyticLogger.SetIsProduction(e.ServerUrlData.IsProduction);
        ConfigureLogging(e.ServerUrlData.LoggingData);
        OnCommunicationInitialized();
    }

    /// <summary>
    /// Completes every runnable of the player that is due. The list is copied first, as completing
    /// one may change the player's runnables.
    /// </summary>
    private void Metronome_Tick()
    {
        foreach (var runnable in Player.GetRunnables().ToArray())
        {
            if (runnable.ReadyToComplete)
            {
                runnable.Complete();
            }
        }
    }

    /// <summary>
    /// A loaded scene shows itself: the loading screen goes, whoever showed it.
    /// </summary>
    private void SceneLoadingController_SceneLoaded()
    {
        sceneLoadingController.HideLoadingScreen();
    }

    private void OnCommunicationInitialized()
    {
        var handler = CommunicationInitialized;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnLocationWillChanged()
    {
        var handler = LocationWillChanged;
        if (handler != null)
        {
            handler();
        }
    }
}
