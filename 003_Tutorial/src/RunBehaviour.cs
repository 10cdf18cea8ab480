/*
 * Builds the game once at startup from a persistent singleton's Awake. It sets the quality level,
 * copies the debug request-lag settings into the REST client and prepares GameContext. It then
 * wires a ServerCommunication container with one component per server area. All components share
 * the REST client and a single failure handler, and all except startup and device authorization
 * also share one offers synchronization handler. The container, scene loader, REST client and
 * metronome go into a new Game, which is stored in GameContext and handed to push-notification
 * registration before the game moves to its first location.
 */
using System;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Communication.Advertisement;
using Dranera.Troopers.Common.Communication.Arena;
using Dranera.Troopers.Common.Communication.Authorization;
using Dranera.Troopers.Common.Communication.Chests;
using Dranera.Troopers.Common.Communication.EquipmentWorkshop;
using Dranera.Troopers.Common.Communication.Mission;
using Dranera.Troopers.Common.Communication.Player;
using Dranera.Troopers.Common.Communication.Recruitment;
using Dranera.Troopers.Common.Communication.Shop;
using Dranera.Troopers.Common.Communication.Soldier;
using Dranera.Troopers.Common.Communication.Startup;
using Dranera.Troopers.Common.Communication.Tutorial;
using Dranera.Troopers.Common.Communication.Utils;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;

using I2.Loc;

using UnityEngine;

public sealed class RunBehaviour : PersistentGenericSingleton<RunBehaviour>
{
    /// <summary>
    /// This runs in Awake, so the game exists before any Start method of objects loaded with the
    /// first scene.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        QualityManager.SetQualityLevel();
        InitializeEnvironment();
        PlayerPrefs.DeleteKey("I2 Language");
        string language = LocalizationManager.CurrentLanguage;
    }

    private void InitializeEnvironment()
    {
        // Applied before any component is built, so every request the game makes uses these lag
        // settings.
        PersistentGenericSingleton<RestClient>.Instance.IsDebugLagEnabled = DebugConfiguration.Instance.EmulateServerRequestLag;
        PersistentGenericSingleton<RestClient>.Instance.DebugLagSeconds = DebugConfiguration.Instance.RequestLagSeconds;
        GameContext.Initialize();
        IComponentContainer networking = InitializeNetworking(PersistentGenericSingleton<RestClient>.Instance);
        var game = new Game(PersistentGenericSingleton<SceneLoadingController>.Instance, PersistentGenericSingleton<RestClient>.Instance, networking, PersistentGenericSingleton<Metronome>.Instance);
        GameContext.SetGame(game);
        PersistentGenericSingleton<PushNotificationsRegistrator>.Instance.Initialize(game);
        // Only a launch from the Start scene is supported and it begins unauthorized; any other
        // scene throws after the game has already been set in GameContext.
        if (PersistentGenericSingleton<SceneLoadingController>.Instance.IsStartScene)
        {
            var nextLocation = new UnauthorizedLocation(game);
            game.ChangeLocation(nextLocation);
        }
        else
        {
            throw new InvalidOperationException("Can't start application not from the start scene without emulator. Please use emulator.");
        }
    }

    private IComponentContainer InitializeNetworking(IRestClient restClient)
    {
        var server = new ServerCommunication();
        var operationsFailureHandler = new TroopersOperationsFailureHandler();
        var offersSynchronizationHandler = new OffersSynchronizationHandler();
        var playerComponent = new PlayerComponent(restClient, operationsFailureHandler, offersSynchronizationHandler);
        // Each registration binds an instance to the interface it is looked up by.
        server.RegisterComponent(playerComponent, typeof(IPlayerComponent));
        var recruitmentComponent = new RecruitmentComponent(restClient, operationsFailureHandler, offersSynchronizationHandler);
        server.RegisterComponent(recruitmentComponent, typeof(IRecruitmentComponent));
        var soldierComponent = new SoldierComponent(restClient, operationsFailureHandler, offersSynchronizationHandler);
        server.RegisterComponent(soldierComponent, typeof(ISoldierComponent));
        var startupComponent = new StartupComponent(restClient, operationsFailureHandler);
        server.RegisterComponent(startupComponent, typeof(IStartupComponent));
        var shopComponent = new ShopComponent(restClient, operationsFailureHandler, offersSynchronizationHandler);
        server.RegisterComponent(shopComponent, typeof(IShopComponent));
        var inventoryComponent = new InventoryComponent(restClient, operationsFailureHandler, offersSynchronizationHandler);
        // The same inventory instance serves both the equipment workshop and the chest interfaces.
        server.RegisterComponent(inventoryComponent, typeof(IEquipmentWorkshopComponent));
        server.RegisterComponent(inventoryComponent, typeof(IChestComponent));
        var missionComponent = new MissionComponent(restClient, operationsFailureHandler, offersSynchronizationHandler);
        server.RegisterComponent(missionComponent, typeof(IMissionComponent));
        var arenaComponent = new ArenaComponent(restClient, operationsFailureHandler, offersSynchronizationHandler);
        server.RegisterComponent(arenaComponent, typeof(IArenaComponent));
        var tutorialComponent = new TutorialComponent(restClient, operationsFailureHandler, offersSynchronizationHandler);
        server.RegisterComponent(tutorialComponent, typeof(ITutorialComponent));
        var advertisementComponent = new AdvertisementComponent(restClient, operationsFailureHandler, offersSynchronizationHandler);
        server.RegisterComponent(advertisementComponent, typeof(IAdvertisementComponent));
        RegisterAuthorizationComponents(restClient, operationsFailureHandler, offersSynchronizationHandler, server);
        return server;
    }

    private void RegisterAuthorizationComponents(
        IRestClient restClient,
        TroopersOperationsFailureHandler operationsFailureHandler,
        IOffersSynchronizationHandler offersSynchronizationHandler,
        ServerCommunication server)
    {
        var deviceComponent = new DeviceAuthorizationComponent(restClient, operationsFailureHandler);
        // All three share IAuthorizationComponent, so the name string is what tells them apart.
        server.RegisterComponent(deviceComponent, typeof(IAuthorizationComponent), "DEVICE_COMPONENT");
        var gameCenterComponent = new GameCenterAuthorizationComponent(restClient, operationsFailureHandler, offersSynchronizationHandler);
        server.RegisterComponent(gameCenterComponent, typeof(IAuthorizationComponent), "GAMECENTER_COMPONENT");
        var googlePlayComponent = new GooglePlayAuthorizationComponent(restClient, operationsFailureHandler, offersSynchronizationHandler);
        server.RegisterComponent(googlePlayComponent, typeof(IAuthorizationComponent), "GOOGLE_PLAY_COMPONENT");
    }
}
