/*
 * Drives the player's soldier preview screen. It builds one presenter per sub-view in Start and,
 * on Setup, takes an ISoldiersPreview whose current soldier it displays. One soldier is subscribed
 * to Updated at any time, and every update rebuilds all views. The subscription moves when the
 * switcher selects another soldier and is dropped when the screen hides. Switching is refused
 * while the preview's camera cannot navigate; the switcher is then reset back to the current
 * soldier. Back and the main view's hide request both return the preview camera before leaving the
 * menu screen. The rank-up tab is disabled at max rank, and clicking it then shows a hint.
 */
using _Project.Code.Assembly_CSharp.Equipment.Inventory;
using Dranera.Troopers.Client;
using Dranera.Troopers.Common;
using Dranera.Utils.ObjectModel;
using Dranera.Utils.ObjectModel.Inventory;
using UnityEngine;
using UnityEngine.Serialization;

public sealed class PlayerSoldierPreviewScreen : MenuScreen
{
    [Tooltip("Object responsible for showing of the main part of the player's soldier's preview screen, " +
             "which manages overall visualization of the view."), SerializeField]
    private PlayerSoldierPreviewMainView mainView;
    [Tooltip("object responsible for tracking switching between soldiers."), SerializeField]
    private SoldierSwitcherView soldierSwitcherView;
    [Tooltip("Object responsible for managing and visualizing of access to the view of soldier equipment warehouse."),
     SerializeField]
    private EquipmentWorkshopAccessView equipmentWorkshopAccessView;
    [Tooltip("Object responsible of visualization of information about soldier's class."), SerializeField]
    private SoldierClassView soldierClassView;
    [Tooltip("Object responsible for visualization of identity of a soldier."), SerializeField]
    private SoldierIdentityInfoView soldierIdentityInfoView;
    [Tooltip("Object responsible for visualization of information about soldier's skills."), SerializeField]
    private SoldierSkillsView soldierSkillsView;
    [Tooltip("Object responsible for visualization of information about soldier's basic stats."), SerializeField]
    private SoldierStatsView soldierStatsView;
    [Tooltip("Object responsible for visualization of soldier's rank information."), SerializeField]
    private SoldierRankView soldierRankView;
    [Tooltip("Object responsible for visualization of a soldier, controlled by some real person."), SerializeField]
    private PersonSoldierProgressView soldierProgressView;
    [Tooltip("Object responsible for visualization of equipment of a generic soldier."), SerializeField]
    private PlayerSoldierEquipmentView soldierEquipmentView;
    [Tooltip("Object responsible for visualizing of the equipment warehouse contents."), SerializeField]
    private EquipmentWorkshopView workshopView;
    [Tooltip("Object responsible for visualization of the process of soldier's rank-up."), SerializeField]
    private SoldierRankUpView rankUpView;
    [Tooltip("Object responsible for visualizing the process of training of the soldier."), SerializeField]
    private SoldierTrainingView soldierTrainingView;

    /// <summary>
    /// The presenters are created in Start; UpdateViews and ResetViews use them, so Setup and Hide
    /// rely on Start having already run.
    /// </summary>
    private PlayerSoldierProgressPresenter progressPresenter;
    private PlayerSoldierStatsPresenter statsPresenter;
    private PlayerSoldierSkillsPresenter skillsPresenter;
    private PlayerSoldierEquipmentPresenter equipmentPresenter;
    private PlayerWorkshopPresenter workshopPresenter;
    private PlayerSoldierRankUpPresenter rankUpPresenter;
    private PlayerSoldierTrainingPresenter trainingPresenter;
    /// <summary>
    /// The active preview source; it is null before the first Setup and after Hide.
    /// </summary>
    private ISoldiersPreview soldierPreview;

    private Player Player
    {
        get { return GameContext.Game.Player; }
    }

    private void Start()
    {
        // The workshop and equipment presenters share one inventory view of equipment items and
        // the player's equipment workshop.
        IInventoryAccess<EquipmentItem> storage = Player.GetInventoryAccess<EquipmentItem>();
        statsPresenter = new PlayerSoldierStatsPresenter(soldierStatsView);
        progressPresenter = new PlayerSoldierProgressPresenter(soldierProgressView, soldierRankView);
        skillsPresenter = new PlayerSoldierSkillsPresenter(soldierSkillsView);
        equipmentPresenter = new PlayerSoldierEquipmentPresenter(soldierEquipmentView, equipmentWorkshopAccessView,
            workshopView, storage, Player.EquipmentWorkshop);
        workshopPresenter
            = new PlayerWorkshopPresenter(workshopView, new EquipmentGrouping(storage), storage, Player.EquipmentWorkshop);
        rankUpPresenter = new PlayerSoldierRankUpPresenter(rankUpView, mainView);
        trainingPresenter = new PlayerSoldierTrainingPresenter(soldierTrainingView, Player.GetInventoryAccess<TrainingBadge>());

        soldierSwitcherView.SoldierSelected += SoldierSwitcherView_SoldierSelected;
        mainView.Hide += MainView_Hide;
        mainView.DisabledTabClicked += MainView_DisabledTabClicked;
    }

    public void Setup(ISoldiersPreview soldierPreview)
    {
        SetupScreen(soldierPreview);
    }

    /// <summary>
    /// The screen is reset before the base hide. That drops the soldier's Updated subscription and
    /// clears views, so a hidden screen no longer reacts to soldier changes.
    /// </summary>
    public override void Hide()
    {
        ResetScreen();
        base.Hide();
    }

    /// <summary>
    /// The camera is returned from the current soldier before the menu controller navigates back;
    /// MainView_Hide follows the same order.
    /// </summary>
    public override void Back()
    {
        soldierPreview.HideCurrent();
        MenuScreensController.Back();
    }

    private void SetupScreen(ISoldiersPreview preview)
    {
        UpdateSoldierPreview(preview);
        UpdateViews(preview.CurrentSoldier);
    }

    private void ResetScreen()
    {
        ResetSoldierPreview();
        ResetViews();
        ResetMainView();
        HideWorkshop();
    }

    private void HideWorkshop()
    {
        equipmentWorkshopAccessView.HideView(true);
    }

    /// <summary>
    /// The previous preview's soldier is unsubscribed first, so a repeated Setup never leaves two
    /// soldiers feeding Soldier_Updated.
    /// </summary>
    private void UpdateSoldierPreview(ISoldiersPreview soldierPreview)
    {
        ResetSoldierPreview();
        SetSoldierPreview(soldierPreview);
    }

    private void SetSoldierPreview(ISoldiersPreview soldierPreview)
    {
        this.soldierPreview = soldierPreview;

        SetupSoldierSwitcher(soldierPreview);
        SetSoldier(soldierPreview.CurrentSoldier);
    }

    /// <summary>
    /// On the first Setup there is no previous preview, so there is nothing to unsubscribe.
    /// </summary>
    private void ResetSoldierPreview()
    {
        if (soldierPreview == null)
        {
            return;
        }

        ResetSoldier(soldierPreview.CurrentSoldier);

        soldierPreview = null;
    }

    /// <summary>
    /// SetSoldier and ResetSoldier must be paired for the same soldier; the handler is removed by
    /// reference, so an unpaired call leaves or misses a subscription.
    /// </summary>
    private void SetSoldier(ISoldierPassport soldierPassport)
    {
        PlayerSoldier soldier = Player.Army.GetSoldier(soldierPassport.Id);
        soldier.Updated += Soldier_Updated;
    }

    private void ResetSoldier(ISoldierPassport soldierPassport)
    {
        PlayerSoldier soldier = Player.Army.GetSoldier(soldierPassport.Id);
        soldier.Updated -= Soldier_Updated;
    }

    /// <summary>
    /// The soldier is resolved from the army by passport id, and each sub-view receives only the
    /// part of the soldier it presents.
    /// </summary>
    private void SetupViews(ISoldierPassport soldierPassport)
    {
        PlayerSoldier soldier = Player.Army.GetSoldier(soldierPassport.Id);

        soldierIdentityInfoView.Show(soldier.Passport);
        soldierClassView.Show(soldier.Passport.Class);
        statsPresenter.ShowView(soldier);
        progressPresenter.ShowView(soldier);
        skillsPresenter.ShowView(soldier);
        equipmentPresenter.ShowView(soldier.Equipment);
        workshopPresenter.ShowView(soldier.Equipment);
        rankUpPresenter.ShowView(soldier.Progress);
        trainingPresenter.ShowView(soldier);
    }

    private void ResetViews()
    {
        statsPresenter.Reset();
        rankUpPresenter.Reset();
        equipmentPresenter.Reset();
        workshopPresenter.Reset();
        skillsPresenter.Reset();
        progressPresenter.Reset();
        trainingPresenter.Reset();
    }

    private void ResetMainView()
    {
        mainView.ResetView();
    }

    /// <summary>
    /// All presenters are reset before being shown again, so views never mix data from the previous
    /// soldier.
    /// </summary>
    private void UpdateViews(ISoldierPassport soldierPassport)
    {
        ResetViews();
        SetupViews(soldierPassport);

        UpdateRankUpTab(soldierPassport);
    }

    private void UpdateRankUpTab(ISoldierPassport soldierPassport)
    {
        PlayerSoldier soldier = Player.Army.GetSoldier(soldierPassport.Id);
        // The rank-up tab is enabled only while the soldier is below max rank.
        mainView.SetTabEnabled(PlayerSoldierPreviewMainView.RightSideTab.RankUp, !soldier.Progress.IsMaxRank);
    }

    /// <summary>
    /// The old soldier must be unsubscribed before SwitchSoldier changes CurrentSoldier, because
    /// afterwards the old one can no longer be looked up through the preview.
    /// </summary>
    private void SelectSoldier(ISoldierPassport selectedSoldier)
    {
        ResetSoldier(soldierPreview.CurrentSoldier);
        SwitchSoldier(selectedSoldier);
        SetSoldier(selectedSoldier);
        UpdateViews(selectedSoldier);
    }

    /// <summary>
    /// The switcher is set up again with the unchanged current soldier, which moves its selection
    /// back when a switch is refused.
    /// </summary>
    private void SelectCurrentSoldier()
    {
        soldierSwitcherView.Setup(soldierPreview.SoldiersLine, soldierPreview.CurrentSoldier);
    }

    private void SetupSoldierSwitcher(ISoldiersPreview preview)
    {
        soldierSwitcherView.Setup(preview.SoldiersLine, preview.CurrentSoldier);
    }

    private void SwitchSoldier(ISoldierPassport soldierPassport)
    {
        soldierPreview.SwitchCurrentSoldier(soldierPassport);
    }

    private void ShowSoldierMaxRankHint()
    {
        string hintText = HintLocUtils.GetSoldierHasMaxRankHint();
        UIHintController hintController = Singleton<UIHintController>.Instance;
        hintController.ShowHint(hintText, Constants.Colors.WHITE);
    }

    /// <summary>
    /// Any change on the subscribed soldier rebuilds every view, including the rank-up tab state.
    /// </summary>
    private void Soldier_Updated()
    {
        UpdateViews(soldierPreview.CurrentSoldier);
    }

    private void MainView_Hide()
    {
        soldierPreview.HideCurrent();
        MenuScreensController.Back();
    }

    /// <summary>
    /// Only the rank-up tab has a hint, because it is disabled only at max rank; clicks on other
    /// disabled tabs are ignored.
    /// </summary>
    private void MainView_DisabledTabClicked(PlayerSoldierPreviewMainView.RightSideTab tab)
    {
        if (tab != PlayerSoldierPreviewMainView.RightSideTab.RankUp)
        {
            return;
        }

        ShowSoldierMaxRankHint();
    }

    /// <summary>
    /// A switch while the camera is still moving is rejected, and the switcher is reset to the
    /// current soldier.
    /// </summary>
    private void SoldierSwitcherView_SoldierSelected(ISoldierPassport selectedSoldier)
    {
        if (soldierPreview.CanSwitchCurrentSoldier)
        {
            SelectSoldier(selectedSoldier);
        }
        else
        {
            SelectCurrentSoldier();
        }
    }
}
