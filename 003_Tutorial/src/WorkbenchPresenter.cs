using System.Linq;

/// <summary>
/// Mediates between the workbench model, the 3D WorkbenchController and the WorkbenchView. View
/// events are attached once in the constructor, while model and controller events are attached in
/// Enable and removed in Disable. Selecting a chest shows the HUD, asks the workbench to open it
/// and asks the controller to show it. The model's ChestOpened then disables UI input, starts the
/// controller's opening with the reward and stores that reward. When the controller reports
/// ChestOpened the reward is applied, and when it reports ChestContentsViewed input returns. Open
/// All ends with a reward popup that resets the preview when done.
/// </summary>
public sealed class WorkbenchPresenter
{
    private readonly Workbench workbench;
    private readonly WorkbenchController workbenchController;
    private readonly MilitaryBaseCameraManager cameraManager;
    private readonly WorkbenchView view;

    /// <summary>
    /// Reward from the last model ChestOpened event, held until the controller reports that the
    /// chest was opened.
    /// </summary>
    private ApplicableReward chestReward;


    public WorkbenchPresenter(
        Workbench workbench,
        WorkbenchController workbenchController,
        MilitaryBaseCameraManager cameraManager,
        WorkbenchView view)
    {
        this.workbench = workbench;
        this.workbenchController = workbenchController;
        this.cameraManager = cameraManager;
        this.view = view;

        // These view handlers are never removed, so they stay active while the presenter is
        // disabled.
        view.HomeButtonClick += View_HomeButtonClick;
        view.ItemSelected += View_ItemSelected;
        view.GetMoreButtonClick += View_GetMoreButtonClick;
        view.OpenAllButtonClick += View_OpenAllButtonClick;
    }


    public void Enable()
    {
        AddEventHandlers();
        ResetWorkbenchPreview();
    }

    public void Disable()
    {
        RemoveEventHandlers();
        workbenchController.Deactivate();
        view.Hide();
    }

    public void ProcessBack()
    {
        // Back is ignored while the camera is moving.
        if (!Singleton<MilitaryBaseCameraManager>.Instance.IsCameraInTransition)
        {
            NavigateToComandCenter();
        }
    }


    private void AddEventHandlers()
    {
        workbench.ChestOpened += Workbench_ChestOpened;
        workbench.AllChestsOpened += Workbench_AllChestsOpened;
        workbench.ChestOpenFailed += Workbench_ChestOpenFailed;
        workbench.ContentsChanged += Workbench_ContentsChanged;

        workbenchController.ChestContentsViewed += WorkbenchController_ChestContentsViewed;
        workbenchController.ChestOpened += WorkbenchController_ChestOpened;
    }

    private void RemoveEventHandlers()
    {
        workbench.ChestOpened -= Workbench_ChestOpened;
        workbench.AllChestsOpened -= Workbench_AllChestsOpened;
        workbench.ChestOpenFailed -= Workbench_ChestOpenFailed;
        workbench.ContentsChanged -= Workbench_ContentsChanged;

        workbenchController.ChestContentsViewed -= WorkbenchController_ChestContentsViewed;
        workbenchController.ChestOpened -= WorkbenchController_ChestOpened;
    }


    private void ShowItems()
    {
        var itemStacks = workbench.GetWorkbenchItems();
        view.ShowItems(itemStacks.ToArray());
    }

    private void NavigateToComandCenter()
    {
        // A one-shot subscription, removed again inside CameraManager_NavigationFinished.
        cameraManager.NavigationFinished += CameraManager_NavigationFinished;
        MenuScreensController.HideCurrentScreen();
        cameraManager.Forward(MilitaryBaseCameraAnchorId.BaseOverview);
    }

    private void ShowChest(Chest chest)
    {
        // The model is asked to open the chest and the controller shows it. The result arrives
        // later through Workbench_ChestOpened or Workbench_ChestOpenFailed.
        workbench.OpenChest(chest);
        workbenchController.ShowChest(chest);
    }

    private void EnableUIInput()
    {
        Singleton<TopPanelPresenter>.Instance.SetEnableInput(true);
        Singleton<TopPanelPresenter>.Instance.Show(true);
        view.EnableInput();
    }

    private void DisableUIInput()
    {
        Singleton<TopPanelPresenter>.Instance.SetEnableInput(false);
        Singleton<TopPanelPresenter>.Instance.Hide(true);
        view.DisableInput();
    }

    private void OpenChest(ChestOpenedEventArgs e)
    {
        // Input stays off until the controller raises ChestContentsViewed.
        DisableUIInput();

        workbenchController.OpenChest(e.Reward);
        chestReward = e.Reward;

        // The list is refreshed so the opened chest's stack shows its new count.
        ShowItems();
    }

    private void ResetWorkbenchPreview()
    {
        // Used on Enable, after a chest fails to open and after the Open All popup closes.
        workbenchController.Activate();
        EnableUIInput();
        ShowItems();
    }


    private void CameraManager_NavigationFinished()
    {
        cameraManager.NavigationFinished -= CameraManager_NavigationFinished;
        MenuScreensController.MilitaryBase.ShowBaseOverview();
    }


    private void View_HomeButtonClick()
    {
        NavigateToComandCenter();
    }

    private void View_GetMoreButtonClick()
    {
        PopupManager.ShowShop(ShopProductContents.Chest);
    }

    private void View_OpenAllButtonClick()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Show();

        workbench.OpenAllChests();
    }

    private void View_ItemSelected(Chest chest)
    {
        // The HUD is shown with the default appearing delay.
        PersistentGenericSingleton<ProgressHUD>.Instance.Show(
            PersistentGenericSingleton<ProgressHUD>.Instance.DefaultViewAppearingDelay);
        ShowChest(chest);
    }


    private void Workbench_ChestOpened(ChestOpenedEventArgs contents)
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        OpenChest(contents);
    }

    private void Workbench_AllChestsOpened(ChestOpenedEventArgs contents)
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        // ResetWorkbenchPreview is passed as the popup's callback, so the workbench is rebuilt
        // only after the popup closes.
        PopupManager.ShowWorkbenchRewardPopup(contents.Reward, ResetWorkbenchPreview);
    }

    private void Workbench_ChestOpenFailed()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        // After a failure the controller is reactivated and input returns, so the player can pick
        // again.
        ResetWorkbenchPreview();
    }

    

    private void WorkbenchController_ChestContentsViewed()
    {
        EnableUIInput();
    }

    private void WorkbenchController_ChestOpened()
    {
        // The reward is applied only when the controller signals the opening.
        chestReward.Apply();
    }

    private void Workbench_ContentsChanged()
    {
        EnableUIInput();
        // Input is turned back on before the list is redrawn, so the buttons match the new chest
        // count.
        ShowItems();
    }
}
