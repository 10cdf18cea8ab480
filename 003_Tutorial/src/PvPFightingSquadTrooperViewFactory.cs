/*
 * Builds and pools the trooper views for the PvP squad editor. It keeps its own sorted soldier
 * list, with soldiers off cooldown first and soldiers on cooldown after them. UpdateSoldiers must
 * run before GetView, because GetView names each view from the soldier's index in that list. Each
 * view it hands out gets a fresh single-soldier drag behavior from the shared drag-drop factory,
 * plus a strong-press behavior built around it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PvPFightingSquadTrooperViewFactory : FightingSquadTrooperViewFactory
{
    private readonly PvPDragDropBehaviorFactory dragDropBehaviorFactory;
    private readonly ObjectPool<SquadTrooperView> pvpTroopersPool;
    private readonly PvPFightingSquadEditingView editingView;

    public PvPFightingSquadTrooperViewFactory(IArmy army, PvPSquadTrooperView trooperViewPrefab, Transform poolRoot, Transform parent, PvPFightingSquadEditingView editingView, PvPDragDropBehaviorFactory dragDropBehaviorFactory)
        : base(army, parent)
    {
        this.dragDropBehaviorFactory = dragDropBehaviorFactory;
        this.editingView = editingView;
        pvpTroopersPool = new ObjectPool<SquadTrooperView>(trooperViewPrefab, poolRoot);
    }
    
    public override void ReturnView(SquadTrooperView trooperView)
    {
        // The view's transition is shown again before pooling, so a reused view does not come back
        // in a hidden state.
        trooperView.GetComponentInChildren<UIViewTransition>().Show(true);
        pvpTroopersPool.PutObject(trooperView);
    }

    public override void UpdateSoldiers()
    {
        // The army's soldiers are cast to IPlayerSoldier, so every soldier in the army must
        // implement it.
        SortSoldiers(army.GetSoldiers().Select(s => (IPlayerSoldier)s));
    }
    
    public override SquadTrooperView GetView(IPlayerSoldier soldier)
    {
        var view = pvpTroopersPool.GetObject(parent);

        var dragBehavior = dragDropBehaviorFactory.CreateSingleSoldierBehavior(soldier);

        view.SetDragDropBehavior(dragBehavior);
        view.SetStrongPressBehaviour(new TrooperViewStrongPressBehaviour(view, dragBehavior, editingView, parent));

        // A soldier missing from the ordered list gives index -1, which formats as "-0001
        // Soldier".
        var index = AllOrderedSoldiers.IndexOf(soldier);
        view.name = string.Format("{0:0000} Soldier", index);
        
        return view;
    }

    private void SortSoldiers(IEnumerable<IPlayerSoldier> allSoldiers)
    {
        var soldierCollection = new List<IPlayerSoldier>();
        var cooldownSoldierCollection = new List<IPlayerSoldier>();

        foreach (var soldier in allSoldiers)
        {
            // Soldiers are split by cooldown so that everyone available is listed before anyone on
            // cooldown, whatever their ratings.
            if (soldier.PvPCooldown.CooldownActive)
            {
                cooldownSoldierCollection.Add(soldier);
            }
            else
            {
                soldierCollection.Add(soldier);
            }
        }

        // Each group is ordered by a comparison that puts the second soldier's rating before the
        // first's.
        var min2MaxRatedSquads = soldierCollection.OrderBy((s1, s2) => s2.Rating.CompareTo(s1.Rating));
        var min2MaxRatedCooldownSquads = cooldownSoldierCollection.OrderBy((s1, s2) => s2.Rating.CompareTo(s1.Rating));

        // Count() walks the sequence again only to size the list. The contents come from the two
        // sorted groups.
        var resultCollection = new List<IPlayerSoldier>(allSoldiers.Count());
        resultCollection.AddRange(min2MaxRatedSquads);
        resultCollection.AddRange(min2MaxRatedCooldownSquads);
        AllOrderedSoldiers = resultCollection;
    }
}
