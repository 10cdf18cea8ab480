/*
 * Presenter for editing a raid squad. It limits the soldier list to the allowed rarities and,
 * before showing, removes fighters that are dead in the current mission. While the view is visible
 * it listens for campaign expiry, and on acceptance it pushes the squad setup to the mission's
 * squad preparation and goes back. Setup must be called before ShowView so that the rarity filter
 * is filled.
 */
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;

public class PvERaidFightingSquadEditingPresenter : FightingSquadEditingPresenter
{
  private readonly PvEProgress pveProgress;
  private IPlayerFightingSquad fightingSquad;
  /// <summary>
  /// Until Setup is called this list is empty, so AllSoldiers yields no soldiers.
  /// </summary>
  private readonly List<Rarity> allowedRarities = new List<Rarity>();

  public PvERaidFightingSquadEditingPresenter(FightingSquadEditingView view, IArmy army, PvEProgress pveProgress, FightingSquadTrooperViewFactory trooperViewFactory)
    : base(army, view, trooperViewFactory)
  {
    this.pveProgress = pveProgress;
  }

  protected override IPlayerFightingSquad FightingSquad
  {
    // Holds the squad from the last ShowView call.
    get { return fightingSquad; }
  }

  protected override IEnumerable<IPlayerSoldier> AllSoldiers
  {
    get
    {
      IEnumerable<IPlayerSoldier> soldiers = base.AllSoldiers;
      return soldiers.Where(soldier => allowedRarities.Contains(soldier.Passport.Rarity));
    }
  }

  public void Setup(IList<Rarity> rarities)
  {
    allowedRarities.Clear();
    allowedRarities.AddRange(rarities);
  }

  public override void ShowView(IPlayerFightingSquad squad, bool needToResetFightingSquad = false)
  {
    // Dead fighters are removed before the base view is built, so the slots show only soldiers
    // still alive.
    RemoveDeadSoldiersFromSquad(squad);
    base.ShowView(squad, needToResetFightingSquad);
    this.fightingSquad = squad;
    // Each ShowView adds one handler and each HideView removes one, so the calls must be paired.
    pveProgress.CurrentCampaignExpired += PveProgress_CurrentCampaignExpired;
  }

  public override void HideView()
  {
    base.HideView();
    pveProgress.CurrentCampaignExpired -= PveProgress_CurrentCampaignExpired;
  }

  private void RemoveDeadSoldiersFromSquad(IPlayerFightingSquad squad)
  {
    var missionSquad = pveProgress.CurrentMission.MissionSquadPreparationController.MissionSquad;

    var aliveSoldiersIndexes = new Dictionary<int, ISoldierPassport>();

    // The first SetFighters resets the squad to the mission's fighting lineup, keyed by fighter
    // index.
    squad.SetFighters(missionSquad
      .MissionFightingSquad
      .ToDictionary(k => k.FighterIndex, v => v.Id));

    // Walks every index up to MaxCapacity, skips empty slots, and keeps a soldier only if their
    // mission health is above 0. For example, with fighters at 0, 1 and 2 and index 1 at health 0,
    // the kept entries are {0, 2} and slot 1 stays empty.
    for (var index = 0; index < squad.MaxCapacity; index++)
    {
      var soldier = squad.GetFighterByIndex(index);

      if (soldier != null && missionSquad.GetSoldier(soldier.Passport.Id).Health > 0)
      {
        aliveSoldiersIndexes.Add(index, soldier.Passport);
      }
    }

    squad.SetFighters(aliveSoldiersIndexes);
  }
  
  private void ShowMissionExpiredPopup()
  {
    var expiredTitle = Loc.GetTranslation("Mission", "MissionExpiredTitle");
    var expiredMessage = Loc.GetTranslation("Mission", "MissionExpiredMessage");
    PopupManager.ShowActionConfirmationDialog(expiredTitle, expiredMessage, GoToCommandCenter);
  }

  private void GoToCommandCenter()
  {
    var nextLocation = new MilitaryBaseLocation(GameContext.Game, null);
    GameContext.Game.ChangeLocation(nextLocation, Scene.MilitaryBase, false);
  }

  private void PveProgress_CurrentCampaignExpired()
  {
    ShowMissionExpiredPopup();
  }

  protected override void View_EditAccepted()
  {
    base.View_EditAccepted();
    // After the base acceptance, the chosen setup is sent to the mission's squad preparation and
    // the screen goes back.
    pveProgress.CurrentMission.MissionSquadPreparationController.UpdateFightingSquad(view.SquadSetup);
    MenuScreensController.Back();
  }

  /// <summary>
  /// The empty override replaces the base reaction to a trooper click.
  /// </summary>
  protected override void View_TrooperClicked(ISoldier soldier)
  {
    // Do not show
  }
}
