/*
 * Runs the menu screen for editing a raid squad. Start builds a raid trooper view factory, which
 * also receives PvE progress so it can read mission health, and a raid presenter. Setup stores the
 * squad. Show sorts the soldiers, gives the allowed rarities to both the list view and the
 * presenter, then opens the presenter's view. Hide closes it, which also unsubscribes the expiry
 * handler.
 */
using UnityEngine;

public class PvERaidFightingSquadEditingScreen : MenuScreen
{
  [Tooltip("Fighting Squad Editing View.")]
  [SerializeField]
  private PvERaidFightingSquadEditingView view;
  [Tooltip("Prefab for trooper avatar view in PvE.")]
  [SerializeField]
  private PvERaidSquadTrooperView squadTrooperView;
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
  private PvERaidFightingSquadEditingPresenter presenter;
  private IPlayerFightingSquad fightingSquad;
  private PvERaidFightingSquadTrooperViewFactory viewFactory;

  private void Start()
  {
    viewFactory = new PvERaidFightingSquadTrooperViewFactory(GameContext.Game.Player.Army, GameContext.Game.Player.PvEProgress, squadTrooperView, poolRoot, trooperViewsParent, view, allSoldiersGridLayout);
    presenter = new PvERaidFightingSquadEditingPresenter(view, GameContext.Game.Player.Army, GameContext.Game.Player.PvEProgress, viewFactory);
  }

  public void Setup(IPlayerFightingSquad fightingSquad)
  {
    this.fightingSquad = fightingSquad;
  }

  [ContextMenu("Show")]
  public override void Show()
  {
    base.Show();

    // Sorting and rarity setup both run before ShowView: view names come from the sorted order,
    // and the presenter's soldier filter needs the rarities.
    viewFactory.UpdateSoldiers();
    SetupAllowedRarities();
    // No reset flag is passed, so the default false is used.
    presenter.ShowView(fightingSquad);
  }

  public override void Hide()
  {
    base.Hide();
    presenter.HideView();
  }

  private void SetupAllowedRarities()
  {
    // Needs a selected mission key; its CampaignId and Difficulty choose the rarities.
    var missionKey = GameContext.Game.Player.PvEProgress.SelectedMissionKey;
    var rarities = GetPvEConfiguration().GetAllowedTrooperRarities(missionKey.CampaignId, missionKey.Difficulty);
    raritiesListView.Setup(rarities);
    presenter.Setup(rarities);
  }
  
  private PvEConfiguration GetPvEConfiguration()
  {
    GameConfigProvider gameConfigProvider = new GameConfigProvider();
    return gameConfigProvider.PvEConfiguration;
  }
}
