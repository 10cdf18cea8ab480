/*
 * A static facade that turns game actions into named analytics events and forwards them to several
 * logging back ends. Most public Log methods follow one path: write a local debug line, build a
 * string dictionary from CreatePlayerParameters, add event-specific keys, then call LogEvent.
 * LogEvent sends the event to every entry in analyticSystems, but only while isEnabled is set. The
 * static constructor fills the back-end arrays and turns logging on before any method runs. In-app
 * purchases take their own route to e-commerce-capable systems, and a few milestones also go to
 * the Facebook logger directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Dranera.Troopers.Common;

public static class AnalyticLogger
{

#region Fields 

	/// <summary>
	/// Starts empty; the constructor's AddLocalyticsSystem call appends the same LocalyticsLogger
	/// instance that it puts into analyticSystems.
	/// </summary>
	private static IScreenLogger[] screenLoggerSystems = new IScreenLogger[0]; 	
	/// <summary>
	/// Every LogEvent call iterates this array. It is replaced with a new array rather than mutated
	/// when a system is added, so a loop already running keeps its old snapshot.
	/// </summary>
	private static IAnalyticSystem[] analyticSystems = new IAnalyticSystem[0];
    /// <summary>
    /// Read only by LogPremiumCurrencySpend, which hands it coin-sink events.
    /// </summary>
    private static ICurrencySourceAndSinkSystem[] currencySourceAndSinkSystems = new ICurrencySourceAndSinkSystem[0];

    /// <summary>
    /// Called directly by LogActivateApp, LogTutorialCompleted and LogECommerceInAppPurchase. Those
    /// calls are not checked against isEnabled, so Facebook events still go out after Disable().
    /// </summary>
    private static FacebookLogger facebookLogger;

    /// <summary>
    /// Checked only by LogECommerceInAppPurchase. It is true after the static constructor until
    /// SetIsProduction changes it.
    /// </summary>
    private static bool isInProduction;
	/// <summary>
	/// The master switch for LogEvent, LogPremiumCurrencySpend and purchase logging. Enable and
	/// Disable toggle it, and it starts true.
	/// </summary>
	private static bool isEnabled;

	#endregion


#region Constructor

	/// <summary>
	/// Runs once before the first member access. After it finishes, analyticSystems holds the
	/// FlurryLogger followed by one LocalyticsLogger, and screenLoggerSystems holds that same
	/// LocalyticsLogger.
	/// </summary>
	static AnalyticLogger(){
	
		string locationCode = DeviceLocationWrapper.GetDeviceLocaleCountryCode();
		Logger.Log(string.Format("Initializing analytics logger for country: " + locationCode ), LogTags.ANALYTIC_SYSTEM);

        FlurryLogger flurryLogger = new FlurryLogger ();
        facebookLogger = new FacebookLogger();

        analyticSystems = new IAnalyticSystem[] { flurryLogger };
        // Reset to empty before AddLocalyticsSystem so that its duplicate check sees no existing
        // LocalyticsLogger and always appends one here.
        screenLoggerSystems = new IScreenLogger[0];

        AddLocalyticsSystem();
    

		isInProduction = true;
		isEnabled = true;
	
	}

#endregion


#region Public Methods

	/// <summary>
	/// Affects only purchase logging. Calling it with false makes LogECommerceInAppPurchase return
	/// before sending anything.
	/// </summary>
	public static void SetIsProduction(bool isProduction){
		Logger.Log(string.Format("Analytics logger is initialized with is production: {0}", isProduction), LogTags.ANALYTIC_SYSTEM);
		isInProduction = isProduction;
	}
	
	/// <summary>
	/// Idempotent: the log line and the assignment happen only on a real state change.
	/// </summary>
	public static void Enable()
	{
		if (!isEnabled) {
			Logger.Log("Analytics logger is enabled", LogTags.ANALYTIC_SYSTEM);
			isEnabled = true;
		}
	}

	public static void Disable() 
	{
		if (isEnabled) {
			Logger.Log("Analytics logger is disabled", LogTags.ANALYTIC_SYSTEM);
			isEnabled = false;
		}
	}

    /// <summary>
    /// The Facebook event is sent even when the logger is disabled. The generic event carries an
    /// empty parameter set instead of player parameters.
    /// </summary>
    public static void LogActivateApp()
    {

        Logger.Log("First App Launch", LogTags.ANALYTIC_SYSTEM);

        // The enum member is spelled AcitvateApp in FacebookLogger; it must be referenced as
        // written.
        facebookLogger.LogFacebookEvent(FacebookLogger.FacebookEventName.AcitvateApp);

        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        LogEvent("First App Launch", eventParameters);

    }

    public static void LogLogin()
    {

        Logger.Log("Login", LogTags.ANALYTIC_SYSTEM);

        Dictionary<string, string> eventParameters = CreatePlayerParameters();
        LogEvent("Login", eventParameters);

    }

    /// <summary>
    /// The local log text says "Successful Registration", but the event sent to analytics systems
    /// is named "Registration".
    /// </summary>
    public static void LogSuccessfulRegistration()
    {
        Logger.Log("Successful Registration", LogTags.ANALYTIC_SYSTEM);

        Dictionary<string, string> eventParameters = CreatePlayerParameters();
        LogEvent("Registration", eventParameters);
    }

	/// <summary>
	/// Reads the mission from PvEProgress.CurrentMission, while the reward methods below read
	/// PvEProgress.SelectedMissionKey. Callers must therefore invoke this while the current mission
	/// is the one being fought.
	/// </summary>
	public static void LogPvEBattle()
	{

		Logger.Log("PvE Battle", LogTags.ANALYTIC_SYSTEM);

        // A new GameConfigProvider is created on each call; the campaign type comes from the PvE
        // configuration keyed by the campaign id.
        GameConfigProvider provider = new GameConfigProvider();
        PvEConfiguration pveConfig = provider.PvEConfiguration;

        Mission mission = GameContext.Game.Player.PvEProgress.CurrentMission;
        string campaingName = mission.MissionKey.CampaignId;
        CampaignType campaignType = pveConfig.GetCampaignType(campaingName);
    
	    Dictionary<string, string> eventParameters = CreatePlayerParameters();

		// Dictionary.Add throws on a duplicate key, so none of these keys may match a key produced
		// by CreatePlayerParameters.
		eventParameters.Add("Type", campaignType.ToString());
		eventParameters.Add("Campaign_name",mission.MissionKey.CampaignId);
		eventParameters.Add("Mission_name",mission.MissionKey.MissionId);
		eventParameters.Add("Difficulty", mission.MissionKey.Difficulty.ToString());
		// TileID is the mission state's current node, converted to a string.
		eventParameters.Add("TileID",mission.MissionState.CurrentNode.ToString());

		LogEvent("PvE Battle", eventParameters);

	}

    /// <summary>
    /// Describes the selected mission key with its campaign type and the reward kind. It adds
    /// Mission_name, which the campaign reward event omits.
    /// </summary>
    public static void LogPvEMissionReward(RewardType rewardType)
    {
        Logger.Log("PvE Mission Reward", LogTags.ANALYTIC_SYSTEM);

        GameConfigProvider provider = new GameConfigProvider();
        PvEConfiguration pveConfig = provider.PvEConfiguration;
        CampaignMissionKey missionKey = GameContext.Game.Player.PvEProgress.SelectedMissionKey;
        CampaignType campaignType = pveConfig.GetCampaignType(missionKey.CampaignId);

        Dictionary<string, string> eventParameters = CreatePlayerParameters();

        eventParameters.Add("Type", campaignType.ToString());
        eventParameters.Add("Campaign_name", missionKey.CampaignId);
        eventParameters.Add("Mission_name", missionKey.MissionId);
        eventParameters.Add("Difficulty", missionKey.Difficulty.ToString());
        eventParameters.Add("Reward", rewardType.ToString());

        LogEvent("PvE Mission Reward", eventParameters);
    }

    /// <summary>
    /// Same shape as LogPvEMissionReward but without Mission_name, since the reward belongs to the
    /// whole campaign.
    /// </summary>
    public static void LogPvECampaignReward(RewardType rewardType)
    {

        Logger.Log("PvE Campaign Reward", LogTags.ANALYTIC_SYSTEM);

        GameConfigProvider provider = new GameConfigProvider();
        PvEConfiguration pveConfig = provider.PvEConfiguration;
        CampaignMissionKey campaignKey = GameContext.Game.Player.PvEProgress.SelectedMissionKey;
        CampaignType campaignType = pveConfig.GetCampaignType(campaignKey.CampaignId);

        Dictionary<string, string> eventParameters = CreatePlayerParameters();

        eventParameters.Add("Type", campaignType.ToString());
        eventParameters.Add("Campaign_name", campaignKey.CampaignId);
        eventParameters.Add("Difficulty", campaignKey.Difficulty.ToString());
        eventParameters.Add("Reward", rewardType.ToString());

        LogEvent("PvE Campaign Reward", eventParameters);
    }

	public static void LogPvPBattle(string arenaUniqueName, string arenaConfigName, int winStreak)
	{

		Logger.Log(string.Format("PvP Battle. Uniq name: {0} Config name: {1} WinStreak: {2}", arenaUniqueName, arenaConfigName, winStreak), LogTags.ANALYTIC_SYSTEM);

	    Dictionary<string, string> parameters = CreatePlayerParameters();

		parameters.Add("Arena_Unique_name", arenaUniqueName);
		parameters.Add("Arena_Config_name", arenaConfigName);
		parameters.Add("WinStreak", winStreak.ToString());

		LogEvent("PvP Battle", parameters);

	}

    /// <summary>
    /// The event name is "PvP Speed Up". Only resetPrice.Amount is recorded, not the price type,
    /// and arenaId is stored under Arena_Config_name.
    /// </summary>
    public static void LogResetSoldierCooldown(Price resetPrice, string arenaId)
    {

        Logger.Log(string.Format("PvP Speed Up. Price: {0}, arenaId: {1}", resetPrice.Amount, arenaId), LogTags.ANALYTIC_SYSTEM);

        Dictionary<string, string> parameters = CreatePlayerParameters();

        parameters.Add("Price_Coins", resetPrice.Amount.ToString());
        parameters.Add("Arena_Config_name", arenaId);

        LogEvent("PvP Speed Up", parameters);
    }

    public static void LogPvPArenaEntry(string arenaUniqueName, string arenaConfigName)
    {

        Logger.Log(string.Format("PvP Arena Entry. Uniq name: {0} Config name: {1}", arenaUniqueName, arenaConfigName), LogTags.ANALYTIC_SYSTEM);

        Dictionary<string, string> eventParameters = CreatePlayerParameters();
        
        eventParameters.Add("Arena_Unique_name", arenaUniqueName);
        eventParameters.Add("Arena_Config_name", arenaConfigName);

        LogEvent("PvP Arena Entry", eventParameters);
    }

	public static void LogConsumableUse(ConsumableItemName name)
	{
		Logger.Log("Consumable", LogTags.ANALYTIC_SYSTEM);

		Dictionary<string, string> eventParameters = CreatePlayerParameters();
		eventParameters.Add("Type", name.ToString());

		LogEvent("Consumable", eventParameters);

	}

	public static void LogArmyRename(int coinsCost)
	{
	
		Logger.Log(string.Format("Log Army rename {0}", coinsCost), LogTags.ANALYTIC_SYSTEM);

		Dictionary<string, string> eventParameters = CreatePlayerParameters();
		eventParameters.Add("Price_Coins", coinsCost.ToString());

		LogEvent("Army Rename", eventParameters);
	}

	public static void LogCoinsSpent(CoinsSpentReason reason, string name, int amount)
	{
		Logger.Log(string.Format("LogCoinsSpent: {0}coins on {1}, {2}", amount, name, reason), LogTags.ANALYTIC_SYSTEM);

	    Dictionary<string, string> eventParameters = CreatePlayerParameters();

		eventParameters.Add("Type", reason.ToString());
		eventParameters.Add("Name", name);
		eventParameters.Add("Price_Coins", amount.ToString());
		
		LogEvent("Coins Spent", eventParameters);

	}

	/// <summary>
	/// The cash amount is logged as given, then converted through
	/// ShopConfiguration.GetCashPriceInGold and recorded as Price_Coins. The double is turned into
	/// a string with the current culture's number format.
	/// </summary>
	public static void LogCashSpent(CashSpentReason reason, int amount)
	{
		Logger.Log("Cash Spent", LogTags.ANALYTIC_SYSTEM);
		
		Dictionary<string, string> eventParameters = CreatePlayerParameters();
		
		eventParameters.Add("Type", reason.ToString());
		eventParameters.Add("Price_Cash", amount.ToString());

        GameConfigProvider provider = new GameConfigProvider();
        ShopConfiguration shopConfiguration = provider.ShopConfiguration;
        double priceInCoins = shopConfiguration.GetCashPriceInGold(amount);
        eventParameters.Add("Price_Coins", priceInCoins.ToString());
		
		LogEvent("Cash Spent", eventParameters);
		
	}

	/// <summary>
	/// Sends no player parameters and no details. Only the event name reaches the systems.
	/// </summary>
	public static void LogError()
	{

		Logger.Log("Error", LogTags.ANALYTIC_SYSTEM);
		
		Dictionary<string, string> eventParameters = new Dictionary<string, string>();
		
		LogEvent("Error", eventParameters);
		
	}

	/// <summary>
	/// Bypasses LogEvent. The production check comes first, then the enabled check, and either one
	/// aborts the whole method, including the Facebook event.
	/// </summary>
	public static void LogECommerceInAppPurchase(InAppPurchase purchase)
	{

        if (!isInProduction)
        {
            Logger.LogWarning(string.Format("Skipping event {0}. Application is not in the production mode.", "In-app Purchase"), LogTags.ANALYTIC_SYSTEM);
            return;
        }

        if (!isEnabled) {
            Logger.Log(string.Format("Skipping event {0}. Analytics logger is disabled", "In-app Purchase"), LogTags.ANALYTIC_SYSTEM);
            return;
        }


        // Stays empty for any content type other than Cash or Offer, so such purchases are
        // reported with an empty Name.
        string purchaseName = string.Empty;

        if (purchase.ContentType == InAppPurchaseContentType.Cash)
        {
            // For example, GoldContent 500 with content type Cash produces the name "500_Cash".
            purchaseName = string.Format("{0}_{1}", purchase.GoldContent, purchase.ContentType);
        }

        if (purchase.ContentType == InAppPurchaseContentType.Offer)
        {
            purchaseName = purchase.OfferConfigurationId;
        }


        Logger.Log(string.Format("In-app Purchase: {0}", purchaseName), LogTags.ANALYTIC_SYSTEM);

        Dictionary<string, string> eventParameters = CreatePlayerParameters();
        double priceUSD = System.Convert.ToDouble(purchase.PriceUSD);
	
		eventParameters.Add("Type", purchase.ContentType.ToString());
		eventParameters.Add("Name", purchaseName);

		
		// Only systems that also implement IEcommerceAnalyticSystem receive the purchase; the `as`
		// cast yields null for the others, which are skipped. No generic LogEvent call happens
		// here.
		foreach( IAnalyticSystem system in analyticSystems){
			IEcommerceAnalyticSystem ecommerceSystem = system as IEcommerceAnalyticSystem;
			if( ecommerceSystem != null){
				ecommerceSystem.LogPurchase( priceUSD, eventParameters);
			}
		}

        facebookLogger.LogFacebookEvent(FacebookLogger.FacebookEventName.InAppPurchase);
    }

	public static void LogCashPurchase(int count, int price)
	{
		Logger.Log("Cash Purchase", LogTags.ANALYTIC_SYSTEM);
		
		Dictionary<string, string> eventParameters = CreatePlayerParameters();

        
        // Integer division truncates. For example, count 2500 gives 2, so Name is "2K_cash", and
        // any count below 1000 gives "0K_cash".
        eventParameters.Add("Name", string.Format("{0}K_cash" , (count / 1000)));
		eventParameters.Add("Price_Coins", price.ToString());
		
		LogEvent("Cash Purchase", eventParameters);
		
	}

    /// <summary>
    /// Records both the amount and the currency type of the price, unlike the coin-only events.
    /// </summary>
    public static void LogChestPurchase(int level, ChestName name, Price price)
    {
        Logger.Log("Chest Purchase", LogTags.ANALYTIC_SYSTEM);

        Dictionary<string, string> eventParameters = CreatePlayerParameters();

        eventParameters.Add("Level", level.ToString());
        eventParameters.Add("Type", name.ToString());
        eventParameters.Add("Price_Amount", price.Amount.ToString());
        eventParameters.Add("Price_Type", price.Type.ToString());

        LogEvent("Chest Purchase", eventParameters);
    }

    public static void LogAdChestRequest()
    {
        Logger.Log("AdChest Request", LogTags.ANALYTIC_SYSTEM);

        Dictionary<string, string> eventParameters = CreatePlayerParameters();
        
        LogEvent("AdChest Request", eventParameters);
    }

    /// <summary>
    /// partsType is added as passed; Dictionary.Add accepts a null value, unlike a null key.
    /// </summary>
    public static void LogDraftCardPurchase(DraftCardName name, PriceType priceType, int price, string partsType)
    {
        Logger.Log(string.Format("DraftCard Purchase. Type: {0} Amount {1}", priceType, price), LogTags.ANALYTIC_SYSTEM);

        Dictionary<string, string> eventParameters = CreatePlayerParameters();

        eventParameters.Add("DraftCard_name", name.ToString());
        eventParameters.Add("Price_type", priceType.ToString());
        eventParameters.Add("Price_Amount", price.ToString());
        eventParameters.Add("Price_parts_type", partsType);

        LogEvent("DraftCard Purchase", eventParameters);
    }

	public static void LogMusicOff()
	{
		Logger.Log("MusicOff", LogTags.ANALYTIC_SYSTEM);

		Dictionary<string, string> eventParameters = CreatePlayerParameters();

		LogEvent("MusicOff", eventParameters);
	}
	
	public static void LogSoundFxOff()
	{
		Logger.Log("SoundFXOff", LogTags.ANALYTIC_SYSTEM);

		Dictionary<string, string> eventParameters = CreatePlayerParameters();

		LogEvent("SoundFXOff", eventParameters);
	}

    /// <summary>
    /// Its member names become the Type parameter of the "Cash Spent" event, so renaming a member
    /// changes the reported value.
    /// </summary>
    public enum CashSpentReason
    {
        Training,
        RankUp,
        EquipLevelUp,
        EquipPurchase
    }

	/// <summary>
	/// Used as the Type of "Coins Spent" and as the reason passed to currency sink systems. Member
	/// names are reported verbatim.
	/// </summary>
	public enum CoinsSpentReason
	{
		Cash, ExtraCash, ArmyRename, Chest, Consumable, Offer, DraftCard, PvPSpeedUp
	}

	public enum RewardType
	{
		Completion, Exploration
	}

	
	/// <summary>
	/// The two cost parameters default to 0, so callers that omit them report zero costs. The keys
	/// here are lower camel case, unlike the other events.
	/// </summary>
	public static void LogProductPurchase(string productType, string productId, int productLevel, int originalCost = 0, int costInCoins = 0) 
	{
        Logger.Log(string.Format("LogProductPurchase ShopProductType: {0} {1} {2}", productType, productId, productLevel), LogTags.ANALYTIC_SYSTEM);

		Dictionary<string, string> eventParameters = CreatePlayerParameters();

		eventParameters.Add("productType", productType);
		eventParameters.Add("productId", productId);
		eventParameters.Add("productLevel", productLevel.ToString());
		eventParameters.Add("productOriginalCost", originalCost.ToString());
		eventParameters.Add("productEquivCostInCoins", costInCoins.ToString());


		LogEvent("ShopPurchase", eventParameters);

	}
	
	public static void LogOfferPurchase(string offerId) 
	{
		Logger.Log("Offer Purchase", LogTags.ANALYTIC_SYSTEM);

		Dictionary<string, string> eventParameters = CreatePlayerParameters();
		eventParameters.Add("Name", offerId);

		LogEvent("Offer Purchased", eventParameters);
	}
	
	public static void LogOfferStart(string offerId) 
	{
        Logger.Log("Offer Start. Name: " + offerId, LogTags.ANALYTIC_SYSTEM);

        Dictionary<string, string> eventParameters = CreatePlayerParameters();
		eventParameters.Add("Name", offerId);


		LogEvent("Offer Started", eventParameters);
	}

    public enum RateUsAction
    {
        NoThanks,
        RateNow,
        Close
    }

    /// <summary>
    /// The enum member name is sent as the action parameter, for example "RateNow".
    /// </summary>
    public static void LogRateUsAction(RateUsAction action)
    {
        Logger.Log("RateUs", LogTags.ANALYTIC_SYSTEM);

        Dictionary<string, string> eventParameters = CreatePlayerParameters();
        eventParameters.Add("action", action.ToString());

        LogEvent("RateUs", eventParameters);
    }

	enum InAppPurchaseType
	{

        Other,
        Coins,
	}

    enum NotificationType
    {
        Local,
        Remote
    }

    /// <summary>
    /// Both notification methods emit the same "PushNotificationLaunch" event and are told apart
    /// only by the notificationType value, Remote or Local.
    /// </summary>
    public static void LogRemoteNotificationReceive(string notification)
    {
        Logger.Log("PushNotificationLaunch", LogTags.ANALYTIC_SYSTEM);
        
        Dictionary<string, string> eventParameters = CreatePlayerParameters();
        eventParameters.Add("notificationType", NotificationType.Remote.ToString());
        LogEvent("PushNotificationLaunch", eventParameters);
    }

    public static void LogLocalNotificationReceive(string notification)
    {
        Logger.Log("PushNotificationLaunch", LogTags.ANALYTIC_SYSTEM);
        
        Dictionary<string, string> eventParameters = CreatePlayerParameters();
        eventParameters.Add("notificationType", NotificationType.Local.ToString());
        LogEvent("PushNotificationLaunch", eventParameters);
    }

    /// <summary>
    /// Adds Rarity, Class, Spec and Nickname from the passport, then XP and the level before and
    /// after. The cash price is recorded both as given and converted to coins as in LogCashSpent.
    /// </summary>
    public static void LogTrooperTraining(ISoldierPassport passport, int experience, int levelBefore, int levelAfter, int cashPrice)
    {
        Logger.Log("Trooper Training", LogTags.ANALYTIC_SYSTEM);

        Dictionary<string, string> eventParameters = CreatePlayerParameters();

        AddSoldierPassportParameters(passport, eventParameters);

        eventParameters.Add("XP", experience.ToString());
        eventParameters.Add("Level_before", levelBefore.ToString());
        eventParameters.Add("Level_after", levelAfter.ToString());

        eventParameters.Add("Price_Cash", cashPrice.ToString());
        GameConfigProvider provider = new GameConfigProvider();
        ShopConfiguration shopConfiguration = provider.ShopConfiguration;
        double priceInCoins = shopConfiguration.GetCashPriceInGold(cashPrice);
        eventParameters.Add("Price_Coins", priceInCoins.ToString());

        LogEvent("Trooper Training", eventParameters);
    }

    /// <summary>
    /// rank is the rank after the promotion; no rank-before value is recorded.
    /// </summary>
    public static void LogTrooperRankUp(ISoldierPassport passport, int rank, int cashPrice)
    {
        Logger.Log("Trooper Rank-up", LogTags.ANALYTIC_SYSTEM);

        Dictionary<string, string> eventParameters = CreatePlayerParameters();

        AddSoldierPassportParameters(passport, eventParameters);
        eventParameters.Add("Rank_after", rank.ToString());

        eventParameters.Add("Price_Cash", cashPrice.ToString());
        GameConfigProvider provider = new GameConfigProvider();
        ShopConfiguration shopConfiguration = provider.ShopConfiguration;
        double priceInCoins = shopConfiguration.GetCashPriceInGold(cashPrice);
        eventParameters.Add("Price_Coins", priceInCoins.ToString());
        
        LogEvent("Trooper Rank-up", eventParameters);
    }

    /// <summary>
    /// Level_after is read from item.Level, so call this after the level change has been applied to
    /// the item.
    /// </summary>
    public static void LogEquipmentLevelUp(EquipmentItem item, int cashPrice)
    {
	    Logger.Log("Equip level-up", LogTags.ANALYTIC_SYSTEM);
	
	    Dictionary<string, string> eventParameters = CreatePlayerParameters();

	    eventParameters.Add("Equip_name", item.Name.ToString());
	    eventParameters.Add("Slot", item.Class.ToString());
	    eventParameters.Add("Rarity", item.Rarity.ToString());
	    eventParameters.Add("Set_name", item.SetName.ToString());
	    eventParameters.Add("Level_after", item.Level.ToString());

	    eventParameters.Add("Price_Cash", cashPrice.ToString());
	    GameConfigProvider provider = new GameConfigProvider();
	    ShopConfiguration shopConfiguration = provider.ShopConfiguration;
	    double priceInCoins = shopConfiguration.GetCashPriceInGold(cashPrice);
	    eventParameters.Add("Price_Coins", priceInCoins.ToString());

	    LogEvent("Equip level-up", eventParameters);
    }

    public static void LogEquipmentBreak(EquipmentItem item)
    {
	    Logger.Log("Equip break", LogTags.ANALYTIC_SYSTEM);
	
	    Dictionary<string, string> eventParameters = CreatePlayerParameters();

	    eventParameters.Add("Equip_name", item.Name.ToString());
	    eventParameters.Add("Slot", item.Class.ToString());
	    eventParameters.Add("Rarity", item.Rarity.ToString());
	    eventParameters.Add("Set_name", item.SetName.ToString());
	    eventParameters.Add("Level", item.Level.ToString());
	
	    LogEvent("Equip break", eventParameters);
    }

    public enum EquipmentUseType
    {
        Equip, Remove
    }

    /// <summary>
    /// Type is the EquipmentUseType name, Equip or Remove. The item fields match those of
    /// LogEquipmentBreak.
    /// </summary>
    public static void LogEquipmentUse(EquipmentItem item, EquipmentUseType useType)
    {
	    Logger.Log("Equip use", LogTags.ANALYTIC_SYSTEM);
	
	    Dictionary<string, string> eventParameters = CreatePlayerParameters();

        eventParameters.Add("Type", useType.ToString());

	    eventParameters.Add("Equip_name", item.Name.ToString());
	    eventParameters.Add("Slot", item.Class.ToString());
	    eventParameters.Add("Rarity", item.Rarity.ToString());
	    eventParameters.Add("Set_name", item.SetName.ToString());
	    eventParameters.Add("Level", item.Level.ToString());
	
	    LogEvent("Equip use", eventParameters);
    }

    public static void LogDraftCardUse(DraftCardName name)
    {
	    Logger.Log("DraftCard Use", LogTags.ANALYTIC_SYSTEM);
	
	    Dictionary<string, string> eventParameters = CreatePlayerParameters();

	    eventParameters.Add("DraftCard_Name", name.ToString());

	    LogEvent("DraftCard Use", eventParameters);
    }

    public static void LogTutorialCompleted()
    {
        Logger.Log("Tutorial Passed", LogTags.ANALYTIC_SYSTEM);

        facebookLogger.LogFacebookEvent(FacebookLogger.FacebookEventName.TutorialComplete);

        Dictionary<string, string> eventParameters = CreatePlayerParameters();
        LogEvent("Tutorial Passed", eventParameters);
    }

    /// <summary>
    /// Fires only when the battle count equals exactly 25, not when it is at least 25, so the event
    /// marks one crossing rather than every later battle.
    /// </summary>
    public static void TryLogEngaged(Player player)
    {
        AssertUtils.NotNull(player, "player");

		int playerBattlesCount = GetPlayerBattlesCount(player);
        if (playerBattlesCount == 25)
        {
            Logger.Log(string.Format("Log Engaged: battles count = {0}", playerBattlesCount), LogTags.ANALYTIC_SYSTEM);
            Dictionary<string, string> eventParameters = CreatePlayerParameters();
            LogEvent("Engaged", eventParameters);
        }
    }

    /// <summary>
    /// With no game, no player, or a player not logged in, it returns an empty, writable
    /// dictionary, so callers can still add their own keys. Otherwise it returns eleven player
    /// keys, and each getter runs on every event, including the LINQ work in the campaign and
    /// rarity getters.
    /// </summary>
    private static Dictionary<string, string> CreatePlayerParameters()
    {
        if (GameContext.Game != null &&
            GameContext.Game.Player != null &&
            GameContext.Game.Player.IsLoggedIn)
        {
            var player = GameContext.Game.Player;
            return new Dictionary<string, string>
            {
				{"Player_weeks_passed", GetPlayerWeeksPassed(player).ToString()},
				{"Player_days_passed",  GetPlayerDaysPassed(player).ToString()},
                {"Player_IAP_count",    GetPlayerIAPCount(player).ToString()},
                {"Player_IAP_total",    GetIapIntervalString(GetPlayerIAPTotal(player))},
		        {"Player_IAP_avg_rate", GetIapIntervalString(GetPlayerIAPAvgRate(player))},
		        {"Player_troopers_count", GetPlayerTroopersCount(player).ToString()},
		        {"Player_level",        GetPlayerLevel(player).ToString()},
		        {"Player_ID",           GetPlayerName(player)},
		        {"Player_group_ID",     GetPlayerGroupName(player)},
		        {"Campaign_missions_passed",  GetPlayerCampaignMissionsPassed(player).ToString() },
		        {"Player_trooper_maxrarity",  GetPlayerTrooperMaxRarity(player).ToString()},
            };
        }
        else
        {
            return new Dictionary<string, string>();
        }

    }

    /// <summary>
    /// Buckets a dollar amount into a range label. The first predicate that matches wins, so the
    /// checks rely on the dictionary being enumerated in the order the entries are listed. For
    /// example, 5.00 fails &lt; 0.99 and &lt; 4.99 and passes &lt; 9.99, giving "4.99-9.98";
    /// exactly 99.99 gives "49.99-99.99"; any negative value gives "0". NaN matches no predicate,
    /// so First throws InvalidOperationException.
    /// </summary>
    private static string GetIapIntervalString(float iapAmount)
    {
        string intervalString = string.Empty;
        new Dictionary<Func<float, bool>, Action>
        {
            {x => x < 0.99f,         () => intervalString = "0"},
            {x => x < 4.99f,         () => intervalString = "0.99-4.98"},
            {x => x < 9.99f,         () => intervalString = "4.99-9.98"},
            {x => x < 49.99f,        () => intervalString = "9.99-49.98"},
            {x => x <= 99.99f,       () => intervalString = "49.99-99.99"},
            {x => x > 99.99f,        () => intervalString = "100+"}
        }.First(sw => sw.Key.Invoke(iapAmount))
        .Value
        .Invoke();

        return intervalString;
    }    

    private static string GetPlayerGroupName(Player player)
    {
        AssertUtils.NotNull(player, "player");

        return player.AccountInfo.Group;
    }

    /// <summary>
    /// Max over the soldiers' signature rarity throws InvalidOperationException if the army has no
    /// soldiers.
    /// </summary>
    private static Rarity GetPlayerTrooperMaxRarity(Player player)
    {
        AssertUtils.NotNull(player, "player");

        return player.Army.GetSoldiers().Max(soldier => soldier.Passport.Signature.Rarity);
    }

    /// <summary>
    /// Computes a single progress number from the furthest point reached in the story campaigns.
    /// Every step that uses Max or Last throws if nothing available is found, so it needs at least
    /// one available campaign with an available difficulty and an available mission.
    /// </summary>
    private static int GetPlayerCampaignMissionsPassed(Player player)
    {
        AssertUtils.NotNull(player, "player");

        var store = player.PvEProgress;

        var campaigns = store.StoryCampaigns
            .Where(campaign => campaign.IsAvailable);

        List<CampaignDifficulty> absDifficulties = new List<CampaignDifficulty>();

        
        // Flattens the available difficulties of every available campaign into one list, keeping
        // campaign order.
        foreach ( IEnumerable<CampaignDifficulty> diffs in campaigns.Select( campaing => campaing.CampaignDifficulties.Where( dif => dif.IsAvailable)) ){

            absDifficulties.AddRange(diffs);
        }

        Difficulty currentDifficulty = absDifficulties.Max(dif => dif.Difficulty);

        // Among the entries that share the highest difficulty, Last picks the one from the latest
        // campaign in list order.
        CampaignDifficulty maxDifficulty = absDifficulties.Last(dif => dif.Difficulty == currentDifficulty);

        CampaignMission lastAvailableMission = maxDifficulty.Missions.Last(mission => mission.IsAvailable);
        int missionIndex = maxDifficulty.Missions.IndexOf(lastAvailableMission);

        // An unfinished last mission does not count as passed, so the index steps back by one.
        // With only the first mission available and unfinished, the index becomes -1 and that
        // mission adds nothing to the total.
        if (!lastAvailableMission.IsCompleted)
            --missionIndex; 

        int campaingName = store.StoryCampaigns.FindIndex( camp => camp.Id.Equals(maxDifficulty.CampaignId));
    

        // Worked example: campaign index 2, difficulty cast to 1, and last available mission at
        // index 4 not yet completed, so missionIndex is 3. The result is 3 + 1 + 2*9 + 1*9*6 = 76.
        return missionIndex + 1 + campaingName*9 + (int)currentDifficulty*9*6;
    }

    private static int GetPlayerDaysPassed(Player player)
    {
        AssertUtils.NotNull(player, "player");

        // Days counts whole days and truncates, so 13 days and 23 hours yields 13. The result
        // depends on RegistrationDate being comparable with DateTime.UtcNow.
        DateTime serverTimeRegistration = player.AccountInfo.RegistrationDate;
        TimeSpan timePassed = DateTime.UtcNow - serverTimeRegistration;
        return timePassed.Days;
    }

    private static float GetPlayerIAPAvgRate(Player player)
    {
        AssertUtils.NotNull(player, "player");

        // The average is taken only when HasPurchases is true; otherwise it stays 0, which maps to
        // the "0" bucket. For example, a total of 29.97 over 3 purchases averages 9.99, which maps
        // to "9.99-49.98".
        decimal avgRate = 0;
        if (player.AccountInfo.HasPurchases)
        {
            avgRate = player.AccountInfo.IAPTotalUSD / player.AccountInfo.IAPCount;
        }
        return (float) avgRate;
    }

    private static int GetPlayerIAPCount(Player player)
    {
        AssertUtils.NotNull(player, "player");

        return player.AccountInfo.IAPCount;
    }


    private static float GetPlayerIAPTotal(Player player)
    {
        AssertUtils.NotNull(player, "player");

        return (float)player.AccountInfo.IAPTotalUSD;
    }

    private static string GetPlayerName(Player player)
    {
        AssertUtils.NotNull(player, "player");

        // Falls back to "N/A" when GameId is null or empty, so Player_ID is never blank.
        string name = player.Identity.GameId;
        return (name != null && name.Length > 0) ? name : "N/A";
    }

    private static int GetPlayerLevel(Player player)
    {
        AssertUtils.NotNull(player, "player");

        return player.Stats.Level;
    }

    private static int GetPlayerTroopersCount(Player player)
    {
        AssertUtils.NotNull(player, "player");

        return player.Army.GetSoldiers().Count;
    }

    private static int GetPlayerWeeksPassed(Player player)
    {
        AssertUtils.NotNull(player, "player");

        DateTime startDate = player.AccountInfo.RegistrationDate;
        TimeSpan timePassed = (DateTime.UtcNow - startDate);
        // Integer division of whole days, so 20 days after registration gives week 2 and day 6
        // still gives week 0.
        return timePassed.Days / 7;
    }

    private static int GetPlayerBattlesCount(Player player)
    {
        AssertUtils.NotNull(player, "player");
        return 0;
    }


    

	#endregion

	#region Private Methods

    /// <summary>
    /// Checks isEnabled itself and then delegates to the two-argument overload with an empty
    /// dictionary.
    /// </summary>
    private static void LogEvent(string eventName)
	{
		if (isEnabled) {
			LogEvent(eventName, new Dictionary<string, string>());
		} else {
			Logger.Log(string.Format("Skipping event {0}. Analytics logger is disabled", eventName), LogTags.ANALYTIC_SYSTEM);
		}
	}

    /// <summary>
    /// Every system receives the same dictionary instance in array order. If one system's
    /// LogEventWithParameters throws, the systems after it in the array do not get the event.
    /// </summary>
    private static void LogEvent(string eventName, Dictionary<string, string> parameters)
	{

		if (isEnabled) {
			foreach(IAnalyticSystem system in analyticSystems){
				system.LogEventWithParameters(eventName, parameters);
			}
		} else {
			Logger.Log(string.Format("Skipping event {0}. Analytics logger is disabled", eventName), LogTags.ANALYTIC_SYSTEM);
		}

	}

    /// <summary>
    /// Gated by isEnabled like LogEvent, but it reports a coin sink to each currency source and
    /// sink system instead of a named event.
    /// </summary>
    private static void LogPremiumCurrencySpend(CoinsSpentReason coinsSpendReason, int amount)
    {
        if (isEnabled)
        {
            foreach (ICurrencySourceAndSinkSystem system in currencySourceAndSinkSystems)
            {
                system.LogCoinsSink(coinsSpendReason, amount);
            }
        }
        else
        {
            Logger.Log("Skipping CurrencySpend event. Analytics logger is disabled", LogTags.ANALYTIC_SYSTEM);
        }

    }

    /// <summary>
    /// Adds a LocalyticsLogger to either array only if one is not already present, so repeated
    /// calls never create duplicates. When both arrays lack it, the single instance created for
    /// analyticSystems is reused for screenLoggerSystems.
    /// </summary>
    private static void AddLocalyticsSystem()
    {
        LocalyticsLogger localyticsSystem = null;
        if (!analyticSystems.Any(system => system is LocalyticsLogger))
        {
            Logger.Log("Add Localytics logger to analyticSystems.", LogTags.ANALYTIC_SYSTEM);
            localyticsSystem = new LocalyticsLogger();
            // The array is copied into a list, extended and converted back, because arrays cannot
            // grow in place.
            List<IAnalyticSystem> analyticSystemsList = new List<IAnalyticSystem>(analyticSystems);
            analyticSystemsList.Add(localyticsSystem);
            analyticSystems = analyticSystemsList.ToArray();
        }

        if (!screenLoggerSystems.Any(system => system is LocalyticsLogger))
        {
            Logger.Log("Add Localytics logger to screenLoggerSystems.", LogTags.ANALYTIC_SYSTEM);
            List<IScreenLogger> screenLoggerSystemsList = new List<IScreenLogger>(screenLoggerSystems);
            if (localyticsSystem == null)
                localyticsSystem = new LocalyticsLogger();
            screenLoggerSystemsList.Add(localyticsSystem);
            screenLoggerSystems = screenLoggerSystemsList.ToArray();
        }
    }

    /// <summary>
    /// Adds four keys, including Rarity, to the caller's dictionary. Dictionary.Add throws if the
    /// caller has already added any of these keys.
    /// </summary>
    private static void AddSoldierPassportParameters(ISoldierPassport passport, Dictionary<string, string> parameters)
    {
        parameters.Add("Rarity", passport.Rarity.ToString());
        parameters.Add("Class", passport.Class.ToString());
        parameters.Add("Spec", passport.Specialization.ToString());
        parameters.Add("Nickname", passport.Name);
    }
    
#endregion

}
