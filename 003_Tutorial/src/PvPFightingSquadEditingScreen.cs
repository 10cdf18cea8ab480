/*
 * Hosts the PvP fighting-squad editor for one arena and watches that arena's countdown so an
 * expired arena sends the player back to the base. Start builds the drag-drop factory first,
 * because both view factories and the presenter are given it, and all of them share the player's
 * army and the editing view. Setup must run after Start, since it passes the arena id to that
 * factory. Show needs Setup to have run. It fills the rarity list, re-sorts soldiers, shows the
 * squad and subscribes to the countdown, and Hide undoes the subscription.
 */
using System;
using UnityEngine;

public sealed class PvPFightingSquadEditingScreen : MenuScreen
{
    [Tooltip("Fighting Squad Editing View.")]
    [SerializeField]
    private PvPFightingSquadEditingView view;

    [Tooltip("Prefab for trooper avatar view in PvP.")]
    [SerializeField]
    private PvPSquadTrooperView pvpSquadTrooperView;

    [Tooltip("Prefab for squad preset view in PvP.")]
    [SerializeField]
    private PvPSquadPresetView pvpSquadPresetView;

    [Tooltip("Root for troopers view pool.")]
    [SerializeField]
    private Transform poolRoot;

    [Tooltip("Root for created troopers view.")]
    [SerializeField]
    private Transform trooperViewsParent;

    [Tooltip("Root for created squad view.")]
    [SerializeField]
    private Transform presetViewsParent;

    [Tooltip("Allowed rarities list.")]
    [SerializeField]
    private RaritiesListView raritiesListView;

    [SerializeField]
    [Tooltip("Grid layout with all reserved soldiers.")]
    private UILayout allSoldiersGridLayout;

    private PvPFightingSquadEditingPresenter presenter;
    private IArena arena;
    private PvPFightingSquadTrooperViewFactory soldierViewFactory;
    private PvPSquadPresetViewFactory presetViewFactory;
    private PvPDragDropBehaviorFactory dragDropBehaviorFactory;

    private void Start()
    {
        // Built first because the trooper and preset view factories below both take it, so every
        // dragged view shares the same slot views, grid layout and arena id.
        dragDropBehaviorFactory = new PvPDragDropBehaviorFactory(allSoldiersGridLayout, view.GetFightingSquadEditingSlotViews(), trooperViewsParent, view);

        soldierViewFactory = new PvPFightingSquadTrooperViewFactory(GameContext.Game.Player.Army, pvpSquadTrooperView, poolRoot, trooperViewsParent, view, dragDropBehaviorFactory);
        presetViewFactory = new PvPSquadPresetViewFactory(pvpSquadPresetView, poolRoot, presetViewsParent, soldierViewFactory, dragDropBehaviorFactory, view);

        presenter = new PvPFightingSquadEditingPresenter(GameContext.Game.Player.Army, view, soldierViewFactory, presetViewFactory);
    }

    public void Setup(IArena arena)
    {
        this.arena = arena;
        // This needs the factory made in Start, so Setup called before Start would fail on a null
        // field.
        dragDropBehaviorFactory.SetArenaId(arena.ArenaConfigurationId);
    }

    [ContextMenu("Show")]
    public override void Show()
    {
        base.Show();
        raritiesListView.Setup(arena.FightingSquad.AllowedRarities);
        // Soldiers are re-sorted before the presenter shows the view, so trooper views built
        // during ShowView get names from the fresh order.
        soldierViewFactory.UpdateSoldiers();
        presenter.SetArena(arena);
        presenter.ShowView(arena.FightingSquad, false);
        // Each Show adds one handler and each Hide removes one, so paired calls keep a single
        // subscription and the expiry popup appears once.
        arena.CountdownTimer.ProcessCompleted += CountdownTimer_ProcessCompleted;
    }

    public override void Hide()
    {
        base.Hide();
        arena.CountdownTimer.ProcessCompleted -= CountdownTimer_ProcessCompleted;
        presenter.HideView();
    }
    
    private string GetExpiredPopupMessage()
    {
        return Loc.GetTranslation("PopupMisc", "ArenaExpiredMessage");
    }

    private string GetExpiredPopupTitle()
    {
        return Loc.GetTranslation("PopupMisc", "ArenaExpiredTitle");
    }

    private void NavigateToBaseOverview(Action onNavigationFinished)
    {
		// Instant navigation lets the callback below run right after Forward with the camera
		// already at the base overview.
		CameraNavigationOptionsSet cameraNavigationOptionsSet = new CameraNavigationOptionsSet(CameraNavigationParameterlessOption.InstantNavigation);
        Singleton<MilitaryBaseCameraManager>.Instance.Forward(MilitaryBaseCameraAnchorId.BaseOverview, cameraNavigationOptionsSet);

        onNavigationFinished();
    }

    private void ShowExpiredPopup()
    {
        string title = GetExpiredPopupTitle();
        string message = GetExpiredPopupMessage();
        // The move to the base overview only happens if the player confirms the dialog. It then
        // calls ShowBaseOverview on the military base screen.
        Action confirmAction = () => NavigateToBaseOverview(MenuScreensController.MilitaryBase.ShowBaseOverview);

        PopupManager.ShowActionConfirmationDialog(title, message, confirmAction);
    }

    /// <summary>
    /// Fires when the arena countdown completes while this screen is shown, and tells the player
    /// the arena has expired.
    /// </summary>
    private void CountdownTimer_ProcessCompleted(Runnable runnable)
    {
        ShowExpiredPopup();
    }
}
