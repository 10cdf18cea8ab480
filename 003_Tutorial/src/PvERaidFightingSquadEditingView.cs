/*
 * Builds the raid editing view's trooper views, squad fighters in slots and other soldiers in
 * reserve. Accepting is refused for an empty squad or for a squad whose every fighter is dead in
 * the current mission.
 */
using System.Collections.Generic;
using System.Linq;

public class PvERaidFightingSquadEditingView : FightingSquadEditingView
{
  protected override void SetupFightingSlots()
  {
    var trooperViews = new List<SquadTrooperView>();

    foreach (var fighter in fightingSquad.GetFighters())
    {
      var trooperView = GetTrooperView(fighter);
      trooperViews.Add(trooperView);
      itemViews.Add(trooperView);
    }

    fightingSquadView.Setup(fightingSquad, trooperViews);
  }

  protected override void SetupReserveSoldiersSlots()
  {
    // Except removes current fighters, so each soldier appears once.
    var reserveSoldiers = allSoldiers.Except(fightingSquad.GetFighters()).ToList();

    foreach (var reserveSoldier in reserveSoldiers)
    {
      var trooperView = GetTrooperView(reserveSoldier);
      itemViews.Add(trooperView);
    }
  }

  protected override bool ValidateAcceptingSquad()
  {
    if (fightingSquad.IsEmpty)
    {
      var hintText = HintLocUtils.GetEmptySquadHint();
      Singleton<UIHintController>.Instance.ShowHint(hintText, Constants.Colors.WHITE);
      return false;
    }

    var missionSquad = GameContext.Game.Player.PvEProgress.CurrentMission.MissionSquadPreparationController.MissionSquad;
    // True only when every fighter is found among the mission soldiers with health exactly 0. A
    // fighter missing from the mission counts as alive. For example, fighters at health 0 and 30
    // give false, so the squad is accepted.
    var allSquadSoldiersAreDead = fightingSquad.GetFighters().All(f =>
      missionSquad.MissionSoldiers.Exists(s => s.Id == f.Passport.Id) &&
      missionSquad.MissionSoldiers.Find(s => s.Id == f.Passport.Id).Health == 0);

    // A squad with no living fighter shows a hint and blocks acceptance.
    if (allSquadSoldiersAreDead)
    {
      var hintText = HintLocUtils.GetNoAliveSoldiersHint();
      Singleton<UIHintController>.Instance.ShowHint(hintText, Constants.Colors.WHITE);
      return false;
    }

    return true;
  }
}
