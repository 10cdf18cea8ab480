/*
 * Central client-side player model: it owns the inventory and every progress object and refreshes
 * them from server PlayerData. The constructor checks its dependencies, pulls server components
 * from the container, builds each sub-model and subscribes to login and registration events;
 * several sub-models share the one inventory through typed InventoryAccess views. A successful
 * login or registration sets IsLoggedIn and runs Update, which pushes the data into every
 * sub-model, stamps the server time and raises Updated. It also applies rewards, routes price
 * checks and payments through collectors from its factory, and gathers runnables for the
 * scheduler.
 */
using System;
using System.Collections.Generic;
using Dranera.Troopers.Common;
using Dranera.Troopers.Unity.Scheduler;
using Dranera.Unity.Common.Core;
using Tutorial;

public sealed class Player : IHasRunnables, IApplicableRewardSource, IPriceCollector
{
    private readonly IComponentContainer componentContainer;
    private readonly AuthorizationController authorizationController;
    private readonly PlayerAccountInfo accountInfo;
    private readonly RewardedVideoCollection rewardedVideoCollection;
    private readonly Inventory inventory;
    /// <summary>
    /// Reused list that each GetRunnables call clears and refills; callers always get this same
    /// instance back.
    /// </summary>
    private readonly List<IRunnable> runnables = new List<IRunnable>();
    private readonly ArmyStateController armyStateController;
    private readonly PlayerTutorial tutorial;
    private readonly PriceCollectorFactory priceCollectorFactory;
    private readonly AchievementsController achievementsController;

    public Player(IComponentContainer componentContainer, AuthorizationController authorizationController, RewardedVideoCollection rewardedVideos, AchievementsController achievementsController)
    {
        AssertUtils.NotNull(authorizationController, "game.AuthorizationController");
        AssertUtils.NotNull(componentContainer, "communication");
        AssertUtils.NotNull(rewardedVideos, "rewardedVideos");
        AssertUtils.NotNull(achievementsController, "achievementsController");

        this.componentContainer = componentContainer;
        this.authorizationController = authorizationController;
        this.achievementsController = achievementsController;
        rewardedVideoCollection = rewardedVideos;

        // Supplies the ad reward and tutorial configuration used below; CreateInventory and some
        // getters create their own provider.
        var clientConfigProvider = new GameConfigProvider();

        var newPlayerComponent = componentContainer.GetComponent<IPlayerComponent>();
        var missionComponent = componentContainer.GetComponent<IMissionComponent>();
        var arenaComponent = componentContainer.GetComponent<IArenaComponent>();
        var soldierComponent = componentContainer.GetComponent<ISoldierComponent>();
        var tutorialComponent = componentContainer.GetComponent<ITutorialComponent>();

        accountInfo = new PlayerAccountInfo();
        Resources = new PlayerResources();
        Stats = new PlayerStats();
        Energy = new PlayerEnergy(Stats, newPlayerComponent);
        // The inventory must exist before the sale progress objects and ad rewards below, which
        // wrap it in InventoryAccess.
        inventory = CreateInventory();
        // The army controller must be created before EquipmentSaleProgress, which reads Army
        // through it.
        armyStateController = CreateArmyUpdater(soldierComponent);
        SocialConnections = new SocialConnections(authorizationController);
        // Update later compares Identity.GameId with the incoming id to detect a different player,
        // so Identity must exist before any login event.
        Identity = new PlayerIdentity(SocialConnections, Resources, newPlayerComponent, string.Empty, string.Empty);
        // PvE and PvP progress, the price collector factory and the profiles manager all receive
        // this Player instance as a dependency.
        PvEProgress = new PvEProgress(this, missionComponent, new MissionMapPositioningStateDisposal());
        PvPProgress = new PvPProgress(this, arenaComponent);
        ChestSaleProgress = new ChestSaleProgress(new InventoryAccess<Chest>(inventory));
        EquipmentSaleProgress = new EquipmentSaleProgress(
            newPlayerComponent,
            Army,
            new InventoryAccess<EquipmentItem>(inventory));
        DraftCardSaleProgress = new DraftCardSaleProgress(new InventoryAccess<DraftCard>(inventory));
        OfferProgress = new OfferProgress();
        AdRewardProgress = new AdRewardsProgress(clientConfigProvider.AdRewardsConfiguration, new InventoryAccess<IInventoryItem>(inventory));
        tutorial = new PlayerTutorial(tutorialComponent, clientConfigProvider.TutorialConfiguration);
        priceCollectorFactory = new PriceCollectorFactory(this);
        PlayerProfilesManager = new PlayerProfilesManager(newPlayerComponent, this);

        // Handlers are attached only after every sub-model that Update touches has been created.
        AddAuthorizationEvents(authorizationController);

        Stats.LevelUp += Stats_LevelUp;
    }

    public event Action Updated;

    public PlayerIdentity Identity { get; private set; }

    public PlayerStats Stats { get; private set; }

    public PlayerEnergy Energy { get; private set; }

    public PlayerResources Resources { get; private set; }

    public bool IsLoggedIn { get; private set; }

    public bool IsTimeToShowRateUsPopup { get; set; }

    public IPlayerAccountInfo AccountInfo
    {
        get
        {
            return accountInfo;
        }
    }

    public IArmy Army
    {
        get
        {
            return armyStateController.Army;
        }
    }

    /// <summary>
    /// Each read builds a new SoldierRecruitmentCenter with fresh inventory access and
    /// configuration, so two reads return different instances.
    /// </summary>
    public SoldierRecruitmentCenter RecruitmentCenter
    {
        get
        {
            var recruitmentComponent = componentContainer.GetComponent<IRecruitmentComponent>();
            var draftCardAccess = new InventoryAccess<DraftCard>(inventory);
            var clientConfigProvider = new GameConfigProvider();
            
            return new SoldierRecruitmentCenter(this, armyStateController, recruitmentComponent, draftCardAccess, clientConfigProvider.ArmyConfiguration);
        }
    }

    public SocialConnections SocialConnections { get; private set; }

    public PvEProgress PvEProgress { get; private set; }

    public PvPProgress PvPProgress { get; private set; }

    public ChestSaleProgress ChestSaleProgress { get; private set; }

    public DraftCardSaleProgress DraftCardSaleProgress { get; private set; }

    public AdRewardsProgress AdRewardProgress { get; private set; }

    public EquipmentSaleProgress EquipmentSaleProgress { get; private set; }

    public OfferProgress OfferProgress { get; private set; }

    public ITutorial Tutorial { get { return tutorial; } }

    public PlayerProfilesManager PlayerProfilesManager { get; private set; }

    /// <summary>
    /// Also built anew on every read, sharing the player's inventory through a Chest-typed access.
    /// </summary>
    public Workbench Workbench
    {
        get
        {
            var chestComponent = componentContainer.GetComponent<IChestComponent>();
            return new Workbench(new InventoryAccess<Chest>(inventory), chestComponent, authorizationController, this);
        }
    }

    /// <summary>
    /// A new workshop on every read, over an equipment-typed view of the same inventory.
    /// </summary>
    public EquipmentWorkshop EquipmentWorkshop
    {
        get
        {
            var equipmentWorkshopComponent = componentContainer.GetComponent<IEquipmentWorkshopComponent>();
            return new EquipmentWorkshop(new InventoryAccess<EquipmentItem>(inventory), equipmentWorkshopComponent);
        }
    }

    /// <summary>
    /// Asks the server to reset progress. Only on success does the handler clear saved prefs and
    /// send the game back to the start scene.
    /// </summary>
    public void ResetGameProgress()
    {
        var newPlayerComponent = componentContainer.GetComponent<IPlayerComponent>();

        var resetingProgress = newPlayerComponent.ResetGameProgress();
        resetingProgress.Succeeded += ResetGameProgress_Succeeded;
        resetingProgress.Send();
    }

    /// <summary>
    /// Overwrites the purchase count and USD total on the account info rather than adding to them.
    /// </summary>
    public void SetInAppStats(int inAppCount, decimal inAppTotalUSD)
    {
        accountInfo.SetInAppStats(inAppCount, inAppTotalUSD);
    }

    /// <summary>
    /// Each call wraps the same inventory in a new typed access object.
    /// </summary>
    public IInventoryAccess<T> GetInventoryAccess<T>() where T : IInventoryItem
    {
        return new InventoryAccess<T>(inventory);
    }

    /// <summary>
    /// Server time when last update received.
    /// </summary>
    public DateTime LastUpdateTimeStamp { get; private set; }

    /// <summary>
    /// Each part of the reward is applied on its own: resources are added, items stored and
    /// experience granted only when the reward reports that part, so a reward may carry any mix.
    /// </summary>
    public void ApplyReward(PlayerReward reward)
    {
        if (reward.IsResourceReward())
        {
            Resources.Add(reward.Gold, reward.Cash, reward.GloryPoints);
        }

        if (reward.HasComponent(VisualizableRewardComponent.InventoryItems))
        {
            inventory.PutItems(reward.InventoryItems);
        }

        if (reward.HasComponent(VisualizableRewardComponent.Experience))
        {
            Stats.Addexperience(reward.Experience);
        }
    }

    /// <summary>
    /// Refills the shared list from energy, equipment sale, PvP, offer and army sources in that
    /// order. The same list object is returned each time, so a later call changes what an earlier
    /// caller holds.
    /// </summary>
    public IEnumerable<IRunnable> GetRunnables()
    {
        runnables.Clear();
        runnables.AddRange(Energy.GetRunnables());
        runnables.AddRange(EquipmentSaleProgress.GetRunnables());
        runnables.AddRange(PvPProgress.GetRunnables());
        runnables.AddRange(OfferProgress.GetRunnables());
        runnables.AddRange(armyStateController.GetRunnables());
        return runnables;
    }

    /// <summary>
    /// Each price query creates a collector chosen by the factory for that price, so cover, pay and
    /// available-amount queries go through the same selection.
    /// </summary>
    public bool CanCoverPrice(Price price)
    {
        var priceCollector = priceCollectorFactory.CreatePriceCollector(price);

        return priceCollector.CanCoverPrice(price);
    }

    public void PayPrice(Price price)
    {
        var priceCollector = priceCollectorFactory.CreatePriceCollector(price);

        priceCollector.PayPrice(price);
    }

    public int GetAvailableAmountOfPriceType(Price price)
    {
        var priceCollector = priceCollectorFactory.CreatePriceCollector(price);

        return priceCollector.GetAvailableAmountOfPriceType(price);
    }

    /// <summary>
    /// Login and registration success share one path: mark the player logged in, then refresh every
    /// sub-model from the returned data.
    /// </summary>
    private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
    {
        IsLoggedIn = true;

        Update(e.PlayerData);
    }

    /// <summary>
    /// A failure only clears the flag; the model data already loaded is left as it was.
    /// </summary>
    private void AuthorizationController_LoginFailed(AuthorizationResponseErrorEventArgs e)
    {
        IsLoggedIn = false;
    }

    private void AuthorizationController_RegistrationSucceeded(RegistrationSucceededEventArgs e)
    {
        IsLoggedIn = true;

        Update(e.PlayerData);
    }

    private void AuthorizationController_RegistrationFailed(AuthorizationResponseErrorEventArgs e)
    {
        IsLoggedIn = false;
    }

    /// <summary>
    /// Deletes the stored preference keys first, then replaces the current location with an
    /// unauthorized one on the start scene.
    /// </summary>
    private void ResetGameProgress_Succeeded(System.EventArgs e)
    {
        ClearPrefs();

        var game = GameContext.Game;
        var newLocation = new UnauthorizedLocation(game);
        game.ChangeLocation(newLocation, Scene.Start, true);
    }

    private void Stats_LevelUp()
    {
        achievementsController.LogArmyNewLevelAchieved(Stats.Level + 1);
    }

    private void Update(PlayerData playerData)
    {
        // Read before Identity.Update below overwrites the id. A differing id marks a switch to
        // another player, and the army update receives that flag.
        var isNewPlayer = Identity.GameId != playerData.Id;

        // Every sub-model is refreshed from the same snapshot before Updated fires, so Updated
        // listeners see all parts already refreshed.
        Resources.Set(playerData.Gold, playerData.Cash, playerData.GloryPoints);
        Stats.Update(playerData);
        Energy.Update(playerData.EnergyData);
        inventory.Update(playerData.Inventory);
        // Account info sets these stats again in its own Update below, from the same data.
        SetInAppStats(playerData.IAPCount, playerData.IAPTotalUSD);
        ChestSaleProgress.Update(playerData.ChestSaleProgress);
        EquipmentSaleProgress.Update(playerData.EquipmentSaleProgress);
        Identity.Update(playerData);
        armyStateController.UpdateArmy(playerData.ArmyData, isNewPlayer);
        PvEProgress.Update(playerData.PvEProgress, playerData.CurrentMissionData);
        PvPProgress.Update(playerData.PvPProgress);
        DraftCardSaleProgress.UpdateData(playerData.DraftCardProgress);
        OfferProgress.Update(playerData.OfferProgressData);
        tutorial.Update(playerData.TutorialProgress);
        AdRewardProgress.Update(playerData.AdRewardsData);
        accountInfo.Update(playerData);
        rewardedVideoCollection.SetUserData(playerData);
        LastUpdateTimeStamp = ServerTime.UtcNow;
        OnUpdated();
    }

    /// <summary>
    /// Inventory access is checked by a composite validator holding a single validator for
    /// consumables, built from configuration.
    /// </summary>
    private Inventory CreateInventory()
    {
        var clientConfigProvider = new GameConfigProvider();
        var consumableAccessValidator = new ConsumablesAccessValidator(clientConfigProvider.ConsumableConfiguration);
        var inventoryCollector = new CompositeInventoryAccessValidator(new IInventoryAccessValidator[]
        {
            consumableAccessValidator
        });

        return new Inventory(inventoryCollector);
    }

    private void AddAuthorizationEvents(AuthorizationController authorizationController)
    {
        authorizationController.LoginSucceeded += AuthorizationController_LoginSucceeded;
        authorizationController.LoginFailed += AuthorizationController_LoginFailed;
        authorizationController.RegistrationSucceeded += AuthorizationController_RegistrationSucceeded;
        authorizationController.RegistrationFailed += AuthorizationController_RegistrationFailed;
    }

    private ArmyStateController CreateArmyUpdater(ISoldierComponent soldierComponent)
    {
        var playerSoldierFactory = new PlayerSoldierFactory(this, soldierComponent);

        return new ArmyStateController(playerSoldierFactory);
    }

    /// <summary>
    /// Removes two stored preference keys for the authorized player.
    /// </summary>
    private void ClearPrefs()
    {
        AuthorizedPlayerPrefs.DeleteKey("ArsenalNewSkills");
        AuthorizedPlayerPrefs.DeleteKey("RecruitmentFieldNewArrivals");
    }

    /// <summary>
    /// The delegate is copied before the null check, so a handler removed between the check and the
    /// call cannot cause a null invocation.
    /// </summary>
    private void OnUpdated()
    {
        var handler = Updated;
        if (handler != null)
        {
            handler();
        }
    }
}
