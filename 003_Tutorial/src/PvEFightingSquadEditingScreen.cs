/*
 * Runs the menu screen where the player edits a PvE fighting squad. Start builds a trooper view
 * factory and a presenter from the player's army and PvE progress, and Show relies on both, so
 * Start must run before Show. Setup stores the squad and the reset flag that the next Show passes
 * to the presenter. Show either opens the mission-expired popup, when no mission is selected, or
 * sorts the soldiers, sends the mission's allowed rarities to the presenter and opens the view.
 * Hide closes the presenter's view after the base hide.
 */
using UnityEngine;

public sealed class PvEFightingSquadEditingScreen : MenuScreen
{
  [Tooltip("Fighting Squad Editing View.")]
  [SerializeField]
  private FightingSquadEditingView view;
  [Tooltip("Prefab for trooper avatar view in PvE.")]
  [SerializeField]
  private SquadTrooperView squadTrooperView;
  [Tooltip("Root for troopers view pool.")]
  [SerializeField]
  private Transform poolRoot;
  [Tooltip("Root for created troopers view.")]
  [SerializeField]
  private Transform trooperViewsParent;
  [SerializeField]
  [Tooltip("Grid layout with all reserved soldiers.")]
  private UILayout allSoldiersGridLayout;
  [Tooltip("Allowed rarities list.")]
  [SerializeField]
  private RaritiesListView raritiesListView;
  private PvEFightingSquadEditingPresenter presenter;
  private IPlayerFightingSquad fightingSquad;
  /// <summary>
  /// Passed to presenter.ShowView on every Show and keeps its value until Setup is called again.
  /// </summary>
  private bool needToResetFightingSquad;
  private PvEFightingSquadTrooperViewFactory viewFactory;

  private void Start()
  {
    viewFactory = new PvEFightingSquadTrooperViewFactory(GameContext.Game.Player.Army, squadTrooperView, poolRoot, trooperViewsParent, view, allSoldiersGridLayout);
    presenter = new PvEFightingSquadEditingPresenter(view, GameContext.Game.Player.Army, GameContext.Game.Player.PvEProgress, viewFactory);
  }

  public void Setup(IPlayerFightingSquad fightingSquad, bool needToResetFightingSquad = false)
  {
    this.fightingSquad = fightingSquad;
    this.needToResetFightingSquad = needToResetFightingSquad;
  }

  [ContextMenu("Show")]
  public override void Show()
  {
    base.Show();

    // This check has to come first: SetupRaritiesList reads CampaignId and Difficulty from this
    // key, and the return skips the factory and the presenter.
    if (GameContext.Game.Player.PvEProgress.SelectedMissionKey == null)
    {
      ShowMissionExpiredPopup();
      return;
    }

    // Sorting comes before ShowView because the factory names each trooper view by its index in
    // the sorted list.
    viewFactory.UpdateSoldiers();
    SetupRaritiesList();
    presenter.ShowView(fightingSquad, needToResetFightingSquad);
  }

  public override void Hide()
  {
    base.Hide();
    presenter.HideView();
  }

  private void SetupRaritiesList()
  {
    var pveConfiguration = GetPvEConfiguration();
    var missionKey = GameContext.Game.Player.PvEProgress.SelectedMissionKey;
    // The rarities depend on both the campaign and the difficulty of the selected mission.
    var rarities = pveConfiguration.GetAllowedTrooperRarities(missionKey.CampaignId, missionKey.Difficulty);
    presenter.Setup(rarities);

    // The presenter gets the rarities in every case, but the list is only shown for raid
    // campaigns. Toggling the parent hides the list's whole container, not just the list.
    if (pveConfiguration.IsRaidCampaign(missionKey.CampaignId))
    {
      raritiesListView.transform.parent.gameObject.SetActive(true);
      raritiesListView.Setup(rarities);
    }
    else
    {
      raritiesListView.transform.parent.gameObject.SetActive(false);
    }
  }

  private void ShowMissionExpiredPopup()
  {
    var expiredTitle = Loc.GetTranslation("Mission", "MissionExpiredTitle");
    var expiredMessage = Loc.GetTranslation("Mission", "MissionExpiredMessage");
    PopupManager.ShowActionConfirmationDialog(expiredTitle, expiredMessage, NavigateToBaseOverview);
  }

  private void NavigateToBaseOverview()
  {
    // A one-element option set asking for instant navigation, so the camera jumps to the base
    // overview without a transition.
    var instantNavigation = new CameraNavigationOptionsSet(new CameraNavigationParameterlessOption[1]
    {
      CameraNavigationParameterlessOption.InstantNavigation
    });

    Singleton<MilitaryBaseCameraManager>.Instance.Forward(MilitaryBaseCameraAnchorId.BaseOverview, instantNavigation);
    MenuScreensController.MilitaryBase.ShowBaseOverview();
  }

  private PvEConfiguration GetPvEConfiguration()
  {
    GameConfigProvider gameConfigProvider = new GameConfigProvider();
    return gameConfigProvider.PvEConfiguration;
  }
}
