/*
 * Base for battle actions done by one soldier. The constructor resolves the actor from the grid's
 * alive soldiers and keeps the action points given to it, and Execute writes those points onto
 * that soldier.
 */
using System;
using Dranera.Troopers.Common.Simulation;

public abstract class ActiveBattleAction : BattleAction
{
    protected int ActorActionPoints { get; set; }
    protected BattleSoldierView Actor { get; private set; }

    protected ActiveBattleAction(SoldierIdentity actorIdentity, int actorActionPoints, Grid grid, ActionName actionName)
        : base(grid, actionName)
    {
        AssertUtils.NotNull(actorIdentity, "actorIdentity");

        // The soldier is resolved at construction, so it must be alive on the grid when the action
        // is built, not only when it runs.
        Actor = grid.GetAliveSoldier(actorIdentity);
        try
        {
            AssertUtils.NotNull(Actor, "Actor");
        }
        catch (ArgumentNullException)
        {
            string message = string.Format("{0}. There is no soldier on grid {1}. Location - {2}",
                GetType().Name, actorIdentity, GameContext.Game.CurrentLocation.GetType().Name);

            throw new ArgumentNullException(message);
        }

        ActorActionPoints = actorActionPoints;
    }

    public override void Execute()
    {
        Actor.ActionPoints = ActorActionPoints;
    }
}
