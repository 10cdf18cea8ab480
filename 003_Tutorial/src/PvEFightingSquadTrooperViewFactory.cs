/*
 * Supplies pooled trooper views for the PvE squad editor. Every view shares one drag-drop
 * behaviour and gets its own strong-press behaviour. UpdateSoldiers rebuilds AllOrderedSoldiers,
 * which GetView uses to name views, so it should run before any views are requested.
 */
using System;
using System.Linq;
using UnityEngine;

public class PvEFightingSquadTrooperViewFactory : FightingSquadTrooperViewFactory
{
  private readonly ObjectPool<SquadTrooperView> pveTroopersPool;
  private readonly PvESquadDragDropBehavior dragDropBehavior;
  private readonly FightingSquadEditingView editingView;
  
  public PvEFightingSquadTrooperViewFactory(IArmy army, SquadTrooperView prefab, Transform poolRoot, Transform parent, FightingSquadEditingView editingView,
    UILayout allSoldiersGridLayout) : base(army, parent)
  {
    this.editingView = editingView;
    dragDropBehavior = new PvESquadDragDropBehavior(allSoldiersGridLayout);
    pveTroopersPool = new ObjectPool<SquadTrooperView>(prefab, poolRoot);
  }

  public override void ReturnView(SquadTrooperView trooperView)
  {
    // Returned views go back to the pool and are reused by later GetView calls.
    pveTroopersPool.PutObject(trooperView);
  }

  public override SquadTrooperView GetView(IPlayerSoldier soldier)
  {
    var view = pveTroopersPool.GetObject(parent);
    view.SetDragDropBehavior(dragDropBehavior);
    view.SetStrongPressBehaviour(new TrooperViewStrongPressBehaviour(view, dragDropBehavior, editingView, parent));
    var index = AllOrderedSoldiers.IndexOf(soldier);
    // Zero-padded index name. For example, index 7 gives "0007 Soldier", and a soldier missing
    // from the list (IndexOf gives -1) gives "-0001 Soldier".
    view.name = $"{index:0000} Soldier";
    return view;
  }

  public override void UpdateSoldiers()
  {
    SortSoldiers();
  }

  private void SortSoldiers()
  {
    // Higher rating comes first, and on equal ratings higher rarity comes first. For ratings 50
    // and 40 with s1 = 50, 40.CompareTo(50) is negative, so the 50-rated soldier is placed first.
    Comparison<IPlayerSoldier> comparison = (s1, s2) => s1.Rating == s2.Rating ? s2.Passport.Rarity.CompareTo(s1.Passport.Rarity) : s2.Rating.CompareTo(s1.Rating);
    AllOrderedSoldiers = army.GetSoldiers().Select(s => (IPlayerSoldier)s).OrderBy(comparison).ToList();
  }
}
