/*
 * Connects the military base overview view to game state and navigation. The constructor wires the
 * view's button events once. Enable and Disable add and remove the subscriptions to soldier
 * selection, shop new arrivals and both inventories, and Enable also refreshes the button
 * visibility. Button handlers open screens, popups or action sequences, and the inventory and shop
 * events keep the chest, recruitment and new-arrival indicators current.
 */
using Dranera.Unity;

public sealed class BaseOverviewPresenter
{
    /// <summary>
    /// Seconds to wait between starting the camera move to the recruitment center and showing the
    /// recruitment screen.
    /// </summary>
    private const float SCREEN_SHOW_DELAY = 0.3f;

    private readonly BaseOverviewView view;
    private readonly ISoldiersDispositionController soldiersDisposition;
    private readonly IMilitaryBaseCameraNavigation cameraNavigation;
    private readonly IInventoryReadAccess<Chest> chestsInventory;
    private readonly IInventoryReadAccess<DraftCard> draftCardsInventory;

    public BaseOverviewPresenter(BaseOverviewView view,
                                 ISoldiersDispositionController soldiersDisposition,
                                 IMilitaryBaseCameraNavigation cameraNavigation,
                                 IInventoryReadAccess<Chest> chestsInventory,
                                 IInventoryReadAccess<DraftCard> draftCardsInventory)
    {
        this.view = view;
        this.soldiersDisposition = soldiersDisposition;
        this.cameraNavigation = cameraNavigation;
        this.chestsInventory = chestsInventory;
        this.draftCardsInventory = draftCardsInventory;

        // View handlers live as long as the presenter. Only the external subscriptions are tied to
        // Enable and Disable.
        AddViewEventHandlers();
    }

    /// <summary>
    /// Read through GameContext on every access rather than stored.
    /// </summary>
    private Shop Shop
    {
        get { return GameContext.Game.Shop; }
    }

    /// <summary>
    /// Must be paired with Disable. Two Enable calls in a row would subscribe each handler twice.
    /// </summary>
    public void Enable()
    {
        soldiersDisposition.SoldierSelected += SoldiersDisposition_SoldierSelected;

        UpdateShopButtons();

        // Chat visibility follows the chat singleton's enabled state when enabling, and is always
        // turned off in Disable.
        ShowChat(PersistentGenericSingleton<Chat>.Instance.IsEnabled);

        Shop.NewArrivalsUpdated += Shop_NewArrivalsUpdated;
        draftCardsInventory.InventoryUpdated += DraftCardsInventory_InventoryUpdated;
        chestsInventory.InventoryUpdated += ChestsInventory_InventoryUpdated;
    }

    public void Disable()
    {
        soldiersDisposition.SoldierSelected -= SoldiersDisposition_SoldierSelected;

        ShowChat(false);

        Shop.NewArrivalsUpdated -= Shop_NewArrivalsUpdated;
        draftCardsInventory.InventoryUpdated -= DraftCardsInventory_InventoryUpdated;
        chestsInventory.InventoryUpdated -= ChestsInventory_InventoryUpdated;
    }
    
    private void AddViewEventHandlers()
    {
        view.AttackButtonClick += View_AttackButtonClick;
        view.RecruitmentButtonClick += View_RecruitmentButtonClick;
        view.ChestsButtonClick += View_ChestsButtonClick;
        view.ShopButtonClick += View_ShopButtonClick;
        view.TrooperListButtonClick += View_TrooperListButtonClick;
        view.InventoryButtonClick += View_InventoryButtonClick;
    }

    private void ShowChat(bool show)
    {
        view.ShowChat(show);
    }

    private int GetNewArrivalsCount()
    {
        // Counts the shop products flagged as new arrivals.
        return Shop.GetShopProducts(product => product.IsNewArrival).Count;
    }

    private void UpdateShopButtons()
    {
        view.ShowChestsButton(chestsInventory.HasItems);
        view.ShowRecruitmentButton(draftCardsInventory.HasItems);
        // The indicator shows whenever at least one new arrival exists.
        view.ShowShopNewArrivalsIndication(GetNewArrivalsCount() > 0);
    }

    private void View_ShopButtonClick()
    {
        // Opens the shop on the offers section when any offer product exists, otherwise on the
        // cash section.
        int offersCount = Shop.GetShopProducts(product => product.Contents == ShopProductContents.Offer).Count;
        PopupManager.ShowShop(offersCount > 0 ? ShopProductContents.Offer : ShopProductContents.Cash);
    }

    private void View_ChestsButtonClick()
    {
        var buttonAction = new ShowWorkbenchAction();
        buttonAction.Execute();
    }

    private void View_AttackButtonClick()
    {
        MenuScreensController.MilitaryBase.ShowCampaignSelectionScreen();
    }

    private void View_RecruitmentButtonClick()
    {
        // Runs in order: hide the current screen, move the camera forward to the recruitment
        // center, wait SCREEN_SHOW_DELAY, then show recruitment.
        ExecutingAction[] actions = {
            new FunctionalityAction(MenuScreensController.HideCurrentScreen),
            new FunctionalityAction(() => 
            {
                cameraNavigation.Forward(MilitaryBaseCameraAnchorId.RecruitmentCenter);
            }),
            new WaitForSecondsAction(SCREEN_SHOW_DELAY),
            new FunctionalityAction(MenuScreensController.MilitaryBase.ShowRecruitment)
        };

        ExecutingAction.ExecuteSequence(actions);
    }

    private void View_TrooperListButtonClick()
    {
        MenuScreensController.MilitaryBase.ShowTrooperList();
    }

    private void View_InventoryButtonClick()
    {
        PopupManager.ShowInventory();
    }

    private void Shop_NewArrivalsUpdated()
    {
        UpdateShopButtons();
    }

    private void SoldiersDisposition_SoldierSelected(SoldierDispositionInfo slot)
    {
        // Opens the selected soldier's preview, built from its passport and the same disposition
        // controller.
        MenuScreensController.MilitaryBase.ShowPlayerSoldier(new PlayerReserveSoldiersPreview(slot.SoldierPassport, soldiersDisposition));
    }

    /// <summary>
    /// Refreshes only the recruitment button, unlike UpdateShopButtons, which sets all three
    /// indicators.
    /// </summary>
    private void DraftCardsInventory_InventoryUpdated()
    {
        view.ShowRecruitmentButton(draftCardsInventory.HasItems);
    }

    private void ChestsInventory_InventoryUpdated()
    {
        view.ShowChestsButton(chestsInventory.HasItems);
    }
}
