/*
 * Builds the PvE editing view's trooper views: one for each squad fighter, placed in the squad
 * slots, and one for each other soldier, placed in reserve. Accepting an empty squad is refused.
 */
using System.Collections.Generic;
using System.Linq;

public class PvEFightingSquadEditingView : FightingSquadEditingView
{
  protected override void SetupFightingSlots()
  {
    var trooperViews = new List<SquadTrooperView>();
   
    foreach (var fighter in fightingSquad.GetFighters())
    {
      var trooperView = GetTrooperView(fighter);
      trooperViews.Add(trooperView);
      // Fighter views go into the slot list and also into itemViews with the reserve views.
      itemViews.Add(trooperView);
    }
    
    fightingSquadView.Setup(fightingSquad, trooperViews);
  }

  protected override void SetupReserveSoldiersSlots()
  {
    // Except drops the current fighters, so each soldier gets exactly one view.
    var reserveSoldiers = allSoldiers.Except(fightingSquad.GetFighters()).ToList();

    foreach (var reserveSoldier in reserveSoldiers)
    {
      var trooperView = GetTrooperView(reserveSoldier);
      itemViews.Add(trooperView);
    }
  }

  protected override bool ValidateAcceptingSquad()
  {
    // An empty squad shows a hint and blocks acceptance.
    if (fightingSquad.IsEmpty)
    {
      var hintText = HintLocUtils.GetEmptySquadHint();
      Singleton<UIHintController>.Instance.ShowHint(hintText, Constants.Colors.WHITE);
      return false;
    }

    return true;
  }
}
