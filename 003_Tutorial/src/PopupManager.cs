/*
 * A scene singleton that finds the Popup components on its direct children and lets the rest of
 * the game show or hide them through static methods. Awake registers the instance and fills a
 * dictionary keyed by each popup's concrete type. Start then gives every popup the same
 * PopupsCoexistenceManager. Popup.Show relies on that manager, so popups should not be shown
 * before Start has run. Most Show* methods follow one pattern: look the popup up by type, call its
 * Setup with the arguments, then call Show. All active popups are hidden when the game reports a
 * location change.
 */
using Dranera.Troopers.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class PopupManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; while it is null, the static queries return false or
    /// null and the hide methods log an error.
    /// </summary>
    private static PopupManager instance;

    [SerializeField]
    private UIPanel fadePanel;
    [SerializeField]
    private UITransparentEventButton fadePanelButton;

    /// <summary>
    /// Keys are exact runtime types, so looking up a base class does not find a popup of a derived
    /// class.
    /// </summary>
    private IDictionary<Type, Popup> popups;
    /// <summary>
    /// Created in Start and shared by every popup, so depth order and the top popup are tracked
    /// across all of them together.
    /// </summary>
    private PopupsCoexistenceManager depthManager;

    public static bool IsActiveAtLeastOne
    {
        get
        {
            if (instance == null)
            {
                return false;
            }
            else
            {
                // Reads the coexistence manager's top popup rather than each popup's IsActive
                // flag.
                return instance.depthManager.TopPopup != null;
            }
        }
    }

    public static IPopupCoexistenceManager TopVisiblePopup
    {
        get
        {
            if (instance == null)
            {
                return null;
            }
            else
            {
                return instance.depthManager.TopPopup;
            }
        }
    }

    /// <summary>
    /// Both properties read GameContext again on each access instead of caching the game or the
    /// player.
    /// </summary>
    private static Game Game { get { return GameContext.Game; } }
    private static Player Player { get { return Game.Player; } }

    private void Awake()
    {
        // The instance and the dictionary are ready at the end of Awake, so other objects can call
        // the static methods from their own Start.
        SetInstance(this);
        CollectPopups();
    }

    private void Start()
    {
        // Popups are initialized here rather than in Awake so that TopPanelPresenter's singleton
        // can be set up during its own Awake first.
        InitializePopups();

        Game.LocationWillChanged += Game_LocationWillChanged;
    }

    private void OnDestroy()
    {
        // Unsubscribes before clearing the instance, so a later location change does not call into
        // a destroyed manager.
        Game.LocationWillChanged -= Game_LocationWillChanged;

        instance = null;
    }

    /// <summary>
    /// Hides the all active popups.
    /// </summary>
    public static void HideActivePopups()
    {
        if (instance == null)
        {
            Logger.LogError("Popup manager is not persistent in the scene. Add it to the scene in order to use pop-ups.");
            return;
        }

        // Hide only starts the animated hide; IsActive goes false at once, but Closed and the
        // close callbacks fire later, when the hide animation ends.
        foreach (var popup in instance.popups.Values)
        {
            if (popup.IsActive)
            {
                popup.Hide();
            }
        }
    }

    public static void HideActivePopupsBut<T>() where T : Popup
    {
        if (instance == null)
        {
            Logger.LogError("Popup manager is not persistent in the scene. Add it to the scene in order to use pop-ups.");
            return;
        }

        foreach (var popup in instance.popups.Values)
        {
            // GetPopup<T> throws InvalidOperationException if no popup of type T is registered.
            if (popup.IsActive && popup != GetPopup<T>())
            {
                popup.Hide();
            }
        }
    }

    ///<summary> 
    /// Hides the popup.
    ///</summary>
    public static void HidePopup<T>() where T : Popup
    {
        // Unity's implicit bool conversion is used here, so a destroyed manager also counts as
        // missing.
        if (instance)
        {
            GetPopup<T>().Hide();
        }
    }

    ///<summary> 
    /// Determines if the popup is visible  
    ///</summary>
    public static bool IsPopupActive<T>() where T : Popup
    {
        return IsPopupActive(typeof(T));
    }

    ///<summary> 
    /// Determines if the popup is visible  
    ///</summary>
    public static bool IsPopupActive(Type popupType)
    {
        if (instance == null)
        {
            return false;
        }

        Popup popup;
        // An unregistered type returns false here, whereas GetPopup throws for the same case.
        if (instance.popups.TryGetValue(popupType, out popup))
        {
            return popup.IsActive;
        }
        else
        {
            return false;
        }
    }

    public static void ShowOptions(string title, string text, PopupOptionInfo option1, PopupOptionInfo option2, Action onCancel = null)
    {
        var popup = GetPopup<PopupOptionSelection>();
        // Setup runs before Show so the popup already has its content when the show animation and
        // the OnStartShow hook begin.
        popup.Setup(title, text, option1, option2, onCancel);
        popup.Show();
    }

    public static void ShowInputPopup(string title, string message, string buttonText, string initialTypedText, Action<string> onSubmit, UIInput.OnValidate inputValifation = null)
    {
        var popup = GetPopup<PopupInput>();
        popup.Setup(title, message, buttonText, initialTypedText, onSubmit, inputValifation);
        popup.Show();
    }

    public static void ShowSettings()
    {
        GetPopup<PopupSettings>().Show();
    }

    public static void ShowInventory()
    {
        var popup = GetPopup<PopupInventory>();
        popup.Show();
    }

    public static void ShowShop(ShopSection section)
    {
        // The shop opens only once purchases are initialized; until then a progress HUD is shown.
        // The three ShowShop overloads differ only in the argument passed to PopupShop.Show.
        CoroutineUtils.StartCoroutine(WaitPurchasesInitialized(() =>
        {
            var popup = GetPopup<PopupShop>();
            popup.Show(section);
        }));
    }

    public static void ShowShop(ShopProductContents productContents)
    {
        CoroutineUtils.StartCoroutine(WaitPurchasesInitialized(() =>
        {
            var popup = GetPopup<PopupShop>();
            popup.Show(productContents);
        }));
    }

    public static void ShowShop(ShopProduct product)
    {
        CoroutineUtils.StartCoroutine(WaitPurchasesInitialized(() =>
        {
            var popup = GetPopup<PopupShop>();
            popup.Show(product);
        }));
    }

    public static void ShowCannotCoverPriceDialog(Price price, Action onResourceBought = null)
    {
        // Price types without a case here show nothing, because the switch has no default branch.
        switch (price.Type)
        {
            case PriceType.Cash:
                {
                    // Only the shortfall is offered for purchase. Example: a price of 500 with 320
                    // cash on hand gives 180. The cast truncates any fractional part of the
                    // amount.
                    int cashAmountToBeBought = (int)price.Amount - Player.Resources.Cash;
                    ShowBuyCashOffer(cashAmountToBeBought, onResourceBought);
                    break;
                }
            case PriceType.Gold:
                // The gold offer opens without an amount, unlike the cash offer.
                ShowBuyGoldOffer();
                break;
            case PriceType.GloryPoints:
                ShowGloryPointsRollInfo();
                break;
            case PriceType.DraftCardPart:
                ShowNotEnoughDraftCardPartsHint();
                break;
        }
    }

    public static void ShowPriceConfirmationDialog(string title, string message, Price price, Action onConfirmed)
    {
        var popup = GetPopup<PopupPriceConfirmation>();
        popup.Setup(title, message, price, onConfirmed);
        popup.Show();
    }

    public static void ShowPriceConfirmationDialog(string title, string message, Price price, Action onConfirmed, Action onDiscarded)
    {
        var popup = GetPopup<PopupPriceConfirmation>();
        popup.Setup(title, message, price, onConfirmed, onDiscarded);
        popup.Show();
    }

    public static void ShowActionConfirmationDialog(string title, string message, Action<DialogResult> onClose)
    {
        string confirmText = PopupDefaultsLocUtils.GetDefaultYesButton();
        string declineText = PopupDefaultsLocUtils.GetDefaultNoButton();


        var popup = GetPopup<PopupOptionSelection>();
        // Confirming is shown in red and declining in green.
        var option1 = new PopupOptionInfo(confirmText, PopupOptionInfo.ButtonColorType.Red, (() => onClose(DialogResult.Yes)));
        var option2 = new PopupOptionInfo(declineText, PopupOptionInfo.ButtonColorType.Green, (() => onClose(DialogResult.No)));
        // The cancel callback also reports No, so onClose cannot tell declining from cancelling.
        popup.Setup(title, message, option1, option2, (() => onClose(DialogResult.No)));
        popup.Show();
    }

    /// <summary>
    /// This overload uses a separate popup type with a single confirm button whose text is the
    /// default confirm label.
    /// </summary>
    public static void ShowActionConfirmationDialog(string title, string message, Action onClose = null)
    {
        var popup = GetPopup<PopupActionConfirmation>();
        string confirmText = PopupDefaultsLocUtils.GetDefaultConfirmButton();
        popup.Setup(title, message, confirmText, onClose);
        popup.Show();
    }

    public static void ShowActionConfirmationDialogWithCaptcha(string title, string message, string buttonText, string captcha, Action<DialogResult> onClose)
    {
        var popup = GetPopup<PopupConfirmWithCaptcha>();
        popup.Setup(title, message, buttonText, captcha, onClose);
        popup.Show();
    }

    public static void ShowRankInfo()
    {
        var popup = GetPopup<PopupRankInfo>();
        popup.Show();
    }

    public static void ShowSkillInfo(OwnedSoldierSkill ownedSoldierSkill)
    {
        var popup = GetPopup<PopupSkillInfo>();
        popup.Setup(ownedSoldierSkill);
        popup.Show();
    }

    public static void ShowSignatureSkillInfo(OwnedSoldierSignatureSkill ownedSoldierSkill)
    {
        var popup = GetPopup<PopupSignatureSkillInfo>();
        popup.Setup(ownedSoldierSkill);
        popup.Show();
    }

    public static void ShowEquipmentInfo(EquipmentItemFittingRoom itemFittingRoom)
    {
        var popup = GetPopup<PopupEquipmentInfo>();
        popup.Setup(itemFittingRoom);
        popup.Show();
    }

    public static void ShowSynegryInfoPopup(SynergySkillInfo synergySkill)
    {
        var popup = GetPopup<PopupSynergyInfo>();
        popup.Setup(synergySkill);
        popup.Show();
    }

    public static void ShowPveRewardPopup(Campaign campaign, Difficulty difficulty = Difficulty.Easy)
    {
        var popup = GetPopup<PopupPveRewardInfo>();
        popup.Setup(campaign, difficulty);
        popup.Show();
    }

    public static void ShowFullPossibleRewardPopup(Campaign campaign)
    {
        var popup = GetPopup<PopupRaidRewardInfo>();
        popup.Setup(campaign);
        popup.Show();
    }

    public static void ShowEnergyRefillPopup()
    {
        var popup = GetPopup<PopupEnergyRefill>();
        // Both energy popups read the current mission's squad preparation controller from the
        // player's PvE progress at the moment they are opened.
        popup.Setup(Player.PvEProgress.CurrentMission.MissionSquadPreparationController, Player.Energy);
        popup.Show();
    }

    public static void ShowBuyEnergyPopup()
    {
        var popup = GetPopup<PopupBuyEnergy>();
        popup.Setup(Player.PvEProgress.CurrentMission.MissionSquadPreparationController, Player.Energy, Player.PvEProgress);
        popup.Show();
    }

    public static void ShowMissionStash(PlayerReward stashContent, bool canLeaveMissionSafety)
    {
        var popup = GetPopup<PopupStashInfo>();
        popup.Setup(stashContent, canLeaveMissionSafety);
        popup.Show();
    }

    public static void ShowEquipmentBuyPopup(EquipmentProduct equipmentProduct, SoldierSignature soldierSignature, EquipmentItem equipmentItem)
    {
        var popup = GetPopup<PopupBuyEquipment>();
        popup.Setup(equipmentProduct, soldierSignature, equipmentItem);
        popup.Show();
    }

    public static void ShowChestBuyPopup(ChestProduct chestProduct)
    {
        var popup = GetPopup<PopupBuyChest>();
        popup.Setup(chestProduct);
        popup.Show();
    }

    public static void ShowWorkbenchRewardPopup(ApplicableReward reward, Action onClose)
    {
        var popup = GetPopup<PopupWorkbenchReward>();
        popup.Setup(reward, onClose);
        popup.Show();
    }

    public static void ShowMissionReward(MissionProgressReward[] reward, Action onClose)
    {
        var popup = GetPopup<PopupMissionCampaignReward>();
        popup.SetupMissionReward(reward, onClose);
        popup.Show();

        // The CompleteCampaign sound plays after Show, on top of the pop-in sound that Popup
        // itself plays when a show starts.
        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.CompleteCampaign);
    }

    public static void ShowCampaignReward(MissionProgressReward[] reward, Action onClose)
    {
        var popup = GetPopup<PopupMissionCampaignReward>();
        // Shares the popup with ShowMissionReward and differs only in the setup method it calls.
        popup.SetupCampaignReward(reward, onClose);
        popup.Show();

        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.CompleteCampaign);
    }

    public static void ShowArenaMilestoneReward(ApplicableReward reward, IArena arena, Action onClose)
    {
        var popup = GetPopup<PopupArenaReward>();
        // Milestone and rank rewards share one popup and differ only in the setup method.
        popup.SetupMilestoneReward(reward, arena, onClose);
        popup.Show();
    }

    public static void ShowArenaRankReward(ApplicableReward reward, IArena arena, Action onClose)
    {
        var popup = GetPopup<PopupArenaReward>();
        popup.SetupRankReward(reward, arena, onClose);
        popup.Show();
    }

    public static void ShowRecruitedSoldiers(IList<RecruitedSoldier> recruitedSoldiersSummary, Action onClose = null)
    {
        var popup = GetPopup<PopupRecruitedSoldiers>();
        popup.Setup(recruitedSoldiersSummary, onClose);
        popup.Show();
    }

    public static void ShowDraftReward(ApplicableReward draftReward)
    {
        var popup = GetPopup<PopupDraftReward>();
        popup.Setup(draftReward);
        popup.Show();
    }

    public static void ShowBuyDraftCardPopup(IDraftCardProduct product)
    {
        var popup = GetPopup<PopupBuyDraftCard>();
        popup.SetupDraftCardProduct(product);
        popup.Show();
    }

    public static void ShowArenaLeaderboard(ArenaLeaderboardProvider leaderboardProvider)
    {
        var popup = GetPopup<PopupLeaderboards>();
        popup.Show();
        popup.Setup(leaderboardProvider);
    }

    public static void ShowOfferBuyPopup(OfferProduct offerProduct)
    {
        var popup = GetPopup<PopupBuyOffer>();
        popup.Setup(offerProduct);
        popup.Show();
    }

    public static void ShowSoldierProfile(SoldierSignature soldierSignature)
    {
        var popup = GetPopup<PopupSoldierProfile>();
        popup.Setup(soldierSignature);
        popup.Show();
    }

    public static void ShowPlayerProfile(PlayerProfile playerProfile, bool isMe)
    {
        var popup = GetPopup<PopupPlayerProfile>();
        popup.Setup(playerProfile, isMe);
        popup.Show();
    }

    private static void SetInstance(PopupManager value)
    {
        // A second instance is reported but still replaces the first one. Passing null, as
        // OnDestroy effectively does, never logs.
        if (instance != null && value != null)
        {
            Logger.LogError(string.Format("There is another instance of {0} object in the scene.", typeof(PopupManager)));
        }

        instance = value;
    }

    private static T GetPopup<T>() where T : Popup
    {
        // The as-cast cannot fail for a registered type, because the dictionary key is the popup's
        // own runtime type.
        return GetPopup(typeof(T)) as T;
    }

    private static Popup GetPopup(Type type)
    {
        if (instance == null)
        {
            // With no instance this returns null after logging, so any Setup or Show call that
            // follows fails on a null reference.
            Logger.LogError("Popup manager is not persistent in the scene. Add it to the scene in order to use pop-ups.");
            return null;
        }

        Popup popupInstance;
        if (instance.popups.TryGetValue(type, out popupInstance))
        {
            return popupInstance;
        }
        else
        {
            // A type missing from the dictionary is an error in scene setup, so this throws
            // instead of returning null.
            throw new InvalidOperationException(string.Format("Pop-up manager cannot find the pop-up of type {0}", type));
        }
    }

    private static void ShowBuyCashOffer(int amount, Action onCashAcquired)
    {
        var popup = GetPopup<PopupBuyCash>();
        // The shop chooses which product covers the requested amount of cash, and the popup
        // receives both the product and the amount.
        var offer = Game.Shop.GetCashAcquiringProduct(amount);
        popup.Setup(offer, amount, onCashAcquired);
        popup.Show();
    }

    private static void ShowBuyGoldOffer()
    {
        var popup = GetPopup<PopupBuyGold>();
        popup.Show();
    }

    private static void ShowGloryPointsRollInfo()
    {
        var title = Loc.GetTranslation("PopupMisc", "GloryPointsNotEnoughTitle");
        var message = Loc.GetTranslation("PopupMisc", "GloryPointsNotEnoughMessage");
        // Shown as a single-button confirmation dialog with localized title and message, and no
        // callback.
        ShowActionConfirmationDialog(title, message);
    }

    private static void ShowNotEnoughDraftCardPartsHint()
    {
        var message = Loc.GetTranslation("Shop", "NotEnoughtDraftCardPartsHint");
        // A lack of draft card parts shows a white hint rather than a popup.
        Singleton<UIHintController>.Instance.ShowHint(message, Constants.Colors.WHITE);
    }

    private static IEnumerator WaitPurchasesInitialized(Action onInitializedAction)
    {
        // The progress HUD stays up for the whole wait and is hidden before the callback runs, so
        // the shop popup opens over a cleared screen.
        PersistentGenericSingleton<ProgressHUD>.Instance.Show(Time.deltaTime);

        while (Game.Shop.ArePurchasesInitialized == false)
        {
            // yield return null resumes the loop on the next frame, so ArePurchasesInitialized is
            // checked once per frame until it turns true.
            yield return null;
        }

        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        onInitializedAction();
    }

    private void InitializePopups()
    {
        depthManager = new PopupsCoexistenceManager(fadePanel, fadePanelButton, Singleton<TopPanelPresenter>.Instance);
        foreach (var popup in popups.Values)
        {
            // Each popup builds its own PopupCoexistenceManager around this shared instance.
            popup.Initialize(depthManager);
        }
    }

    /// <summary>
    /// Collect all popups under PopupManager.
    /// They must have Popup components on them.
    /// </summary>
    private void CollectPopups()
    {
        var popupsTransform = this.transform;
        // Only direct children are scanned, and only the first Popup component on each child is
        // taken; children without one are skipped.
        popups = new Dictionary<Type, Popup>(popupsTransform.childCount);

        for (int i = 0; i < popupsTransform.childCount; ++i)
        {
            var child = popupsTransform.GetChild(i).gameObject;
            var popup = child.GetComponent<Popup>();
            if (popup != null)
            {
                // Dictionary.Add throws ArgumentException if two children carry popups of the same
                // type, so each popup type may appear only once.
                popups.Add(popup.GetType(), popup);
            }
        }
    }

    private void Game_LocationWillChanged()
    {
        // Hides the open popups so none stay on screen across the location change.
        HideActivePopups();
    }
}
