/*
 * Abstract source of trooper views. Subclasses hand out a view for a soldier with GetView, take it
 * back with ReturnView, and maintain AllOrderedSoldiers, using the army and parent transform given
 * at construction.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class FightingSquadTrooperViewFactory
{
    protected Transform parent;
    protected IArmy army;

    public IList<IPlayerSoldier> AllOrderedSoldiers { get; protected set; }

    protected FightingSquadTrooperViewFactory(IArmy army, Transform parent)
    {
        this.parent = parent;
        this.army = army;
    }

    public abstract SquadTrooperView GetView(IPlayerSoldier soldier);

    public abstract void ReturnView(SquadTrooperView trooperView);

    public abstract void UpdateSoldiers();
}
