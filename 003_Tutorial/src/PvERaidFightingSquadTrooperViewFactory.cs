/*
 * Supplies pooled trooper views for the raid squad editor. Each view gets the shared drag-drop
 * behaviour, its own strong-press behaviour, and the soldier's mission record for its health bar.
 * Soldiers are ordered with the highest mission health first, ties broken by higher rating, and
 * soldiers missing from the mission count as full health.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PvERaidFightingSquadTrooperViewFactory : FightingSquadTrooperViewFactory
{
  private readonly PvEProgress pveProgress;
  private readonly ObjectPool<SquadTrooperView> pveTroopersPool;
  private readonly PvESquadDragDropBehavior dragDropBehavior;
  private readonly PvERaidFightingSquadEditingView editingView;

  public PvERaidFightingSquadTrooperViewFactory(IArmy army, PvEProgress pveProgress, PvERaidSquadTrooperView prefab,
    Transform poolRoot, Transform parent, PvERaidFightingSquadEditingView editingView, UILayout allSoldiersGridLayout) : base(army, parent)
  {
    this.pveProgress = pveProgress;
    this.editingView = editingView;
    dragDropBehavior = new PvESquadDragDropBehavior(allSoldiersGridLayout);
    pveTroopersPool = new ObjectPool<SquadTrooperView>(prefab, poolRoot);
  }

  public override void ReturnView(SquadTrooperView trooperView)
  {
    pveTroopersPool.PutObject(trooperView);
  }

  public override SquadTrooperView GetView(IPlayerSoldier soldier)
  {
    var view = pveTroopersPool.GetObject(parent);
    view.SetDragDropBehavior(dragDropBehavior);
    view.SetStrongPressBehaviour(new TrooperViewStrongPressBehaviour(view, dragDropBehavior, editingView, parent));
    (view as PvERaidSquadTrooperView)
      .Setup(GetMissionSoldier(soldier));
    // Used to name the view; run UpdateSoldiers first so the index matches the current order.
    var index = AllOrderedSoldiers.IndexOf(soldier);
    view.name = $"{index:0000} Soldier";
    return view;
  }

  public override void UpdateSoldiers()
  {
    var allSoldiers = army.GetSoldiers().Select(s => (IPlayerSoldier)s);
    SortSoldiers(allSoldiers);
  }

  private void SortSoldiers(IEnumerable<IPlayerSoldier> allSoldiers)
  {
    var soldiers = allSoldiers.ToList();
    // When the two health percents are approximately equal, higher rating wins; otherwise higher
    // health comes first. For example, 0.8 sorts before 0.5. Each comparison looks up the mission
    // soldiers up to four times.
    var orderedSoldiers = soldiers.OrderBy(
        (s1, s2) => Mathf.Approximately(GetSoldierHealthPercent(s1), GetSoldierHealthPercent(s2))
          ? s2.Rating.CompareTo(s1.Rating)
          : GetSoldierHealthPercent(s2).CompareTo(GetSoldierHealthPercent(s1)))
      .ToList();

    AllOrderedSoldiers = orderedSoldiers;
  }

  private MissionSoldier GetMissionSoldier(IPlayerSoldier soldier)
  {
    var apiClientMissionSquad = pveProgress.CurrentMission.MissionSquadPreparationController.MissionSquad;
    // Matches on passport signature; FirstOrDefault gives null when the soldier is not in the
    // mission.
    var missionSoldier = apiClientMissionSquad.MissionSoldiers.FirstOrDefault(s => s.Signature.Equals(soldier.Passport.Signature));
    return missionSoldier;
  }

  private float GetSoldierHealthPercent(IPlayerSoldier soldier)
  {
    var missionSoldier = GetMissionSoldier(soldier);
    // A missing mission soldier is treated as full health (1).
    return missionSoldier != null ? missionSoldier.HealthPercent : 1f;
  }
}
