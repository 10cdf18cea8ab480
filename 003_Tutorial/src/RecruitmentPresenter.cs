/*
 * Coordinates the draft-card recruitment screen. It forwards card, back, shop and open-all clicks
 * from the view to the recruitment center and the camera, and it reacts to recruitment results by
 * refreshing the cards and starting the recruitment visualization. View events are subscribed once
 * in the constructor. Recruitment, login, visualization and content events are subscribed only
 * between Enable and Disable, so those two calls should alternate to avoid doubled handlers. While
 * a recruit request is pending, input is blocked and a progress HUD is shown. Input returns when
 * the visualization finishes or a login succeeds.
 */
using System.Linq;
using Dranera.Troopers.Common;

public sealed class RecruitmentPresenter
{
	private readonly MilitaryBaseCameraManager cameraManager;
	private readonly SoldierRecruitmentCenter recruitmentCenter;
	private readonly RecruitmentCardsView cardsView;
	private readonly AuthorizationController authController;
	private readonly RecruitmentVisualization recruitmentVisualization;

	public RecruitmentPresenter(RecruitmentCardsView cardsView,
		SoldierRecruitmentCenter recruitmentCenter,
		AuthorizationController authController,
		MilitaryBaseCameraManager cameraManager,
		RecruitmentVisualization recruitmentVisualization)
	{
		this.cardsView = cardsView;
		this.recruitmentCenter = recruitmentCenter;
		this.authController = authController;
		this.cameraManager = cameraManager;
		this.recruitmentVisualization = recruitmentVisualization;

	    // These view subscriptions last for the presenter's lifetime; Disable detaches only the
	    // handlers added in AddEventHandlers.
	    cardsView.BackButtonClick += View_BackButtonClick;
        cardsView.ItemSelected += View_ItemSelected;
        cardsView.GetMoreButtonClick += View_GetMoreButtonClick;
        cardsView.OpenAllButtonClick += View_OpenAllButtonClick;
	}

    public void Enable()
	{
	    // Enable re-enables input because Disable does not, and a pending recruit may have left
	    // input disabled.
	    cardsView.EnableInput();

		ShowCards();
		AddEventHandlers();
	}

	public void Disable()
	{
		HideView();
		RemoveEventHandlers();
	}

	public void ProcessBack()
	{
		// Allow back navigation only before camera transition started.
		if (!cameraManager.IsCameraInTransition)
		{
			NavigateToComandCenter();
			recruitmentVisualization.Finish();
		}
	}

	private void AddEventHandlers()
	{
		recruitmentCenter.SoldiersRecruited += RecruitmentCenter_SoldiersRecruited;
		authController.LoginSucceeded += AuthController_LoginSucceeded;
		recruitmentVisualization.VisualizationFinished += RecruitmentVisualization_VisualizationFinished;
		recruitmentCenter.ContentsChanged += RecruitmentCenter_ContentsChanged;
	}

	private void RemoveEventHandlers()
	{
        recruitmentCenter.SoldiersRecruited -= RecruitmentCenter_SoldiersRecruited;
        authController.LoginSucceeded -= AuthController_LoginSucceeded;
        recruitmentVisualization.VisualizationFinished -= RecruitmentVisualization_VisualizationFinished;
        recruitmentCenter.ContentsChanged -= RecruitmentCenter_ContentsChanged;
	}

	private void ShowCards()
	{
		cardsView.Show(recruitmentCenter.GetDraftCards().ToList());
	}

	private void HideView()
	{
		cardsView.Hide();
	}

	private void EnableUIInput()
	{
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
		Singleton<TopPanelPresenter>.Instance.Show(true);

		cardsView.EnableInput();
	}

	private void DisableUIInput()
	{
        PersistentGenericSingleton<ProgressHUD>.Instance.Show();
        Singleton<TopPanelPresenter>.Instance.Hide(true);

		cardsView.DisableInput();
	}

	private void NavigateToComandCenter()
	{
		// Subscribed just before navigating; the handler unsubscribes itself, so each navigation
		// shows the base overview once.
		cameraManager.NavigationFinished += CameraManager_NavigationFinished;

		MenuScreensController.HideCurrentScreen();
		cameraManager.Forward(MilitaryBaseCameraAnchorId.BaseOverview);
	}

	private void CameraManager_NavigationFinished()
	{
		cameraManager.NavigationFinished -= CameraManager_NavigationFinished;

		MenuScreensController.MilitaryBase.ShowBaseOverview();
	}

	private void RecruitmentCenter_SoldiersRecruited(SoldiersRecruitedEventArgs e)
	{
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();

		ShowCards();
		// Cards are refreshed before the visualization starts, so the remaining draft cards are
		// already current; input stays disabled until VisualizationFinished.
		recruitmentVisualization.Start(e.RecruitedSoldiersSummary, e.DraftReward, e.IsOneSoldierRecruited);
	}

	private void AuthController_LoginSucceeded(LoginSucceededEventArgs e)
	{
		EnableUIInput();
		recruitmentVisualization.Finish();
	}

	private void RecruitmentVisualization_VisualizationFinished()
	{
	    EnableUIInput();
	}

	private void View_BackButtonClick()
	{
		NavigateToComandCenter();
		// Unlike ProcessBack, this path does not check whether the camera is already moving.
		recruitmentVisualization.Finish();
	}

	private void View_GetMoreButtonClick()
	{
		// Go to shop.
		PopupManager.ShowShop(ShopProductContents.DraftCard);
	}

	private void View_OpenAllButtonClick()
	{
		// Input is blocked and the HUD shown before RecruitAll. They stay that way until
		// SoldiersRecruited hides the HUD and VisualizationFinished or LoginSucceeded restores
		// input.
		DisableUIInput();
		recruitmentCenter.RecruitAll();
	}

	private void View_ItemSelected(DraftCard draftCard)
	{
		DisableUIInput();
		recruitmentCenter.Recruit(draftCard);
	}

	private void RecruitmentCenter_ContentsChanged()
	{
		ShowCards();
	}
}
