/*
 * Turns the actor toward a point over the given time and finishes right after LookAt is called.
 * The public constructor hands the actor lookup and the time to the private one and then stores
 * the target point.
 */
using Dranera.Troopers.Common.Simulation;
using UnityEngine;

public sealed class ChangeRotationAction : BattleAction
{
    private readonly Vector3 lookTarget;
    private BattleSoldierView actor;
    private float rotationTime;

    public ChangeRotationAction(SoldierIdentity actorIdentity, Grid grid, ActionName actionName, Vector3 lookTarget, float time) : this(actorIdentity, grid, actionName, time)
    {
        // Set after the chained constructor, which has already resolved and asserted the actor.
        this.lookTarget = lookTarget;
    }

    private ChangeRotationAction(SoldierIdentity actorIdentity, Grid grid, ActionName actionName, float time)
        : base(grid, actionName)
    {
        AssertUtils.NotNull(actorIdentity, "actorIdentity");

        actor = grid.GetAliveSoldier(actorIdentity);
        AssertUtils.NotNull(actor, "Actor");

        rotationTime = time;
    }

    public override void Execute()
    {
        actor.AnimatedSoldier.LookAt(lookTarget, rotationTime);

        OnFinished();
    }
}
