/*
 * Teleports a soldier to a grid cell in two animated stages linked by events. Execute plays the
 * teleport effect and the disappear animation. When the soldier has disappeared, it is moved on
 * the grid and in world space, optionally turned toward a look target, and the reappear animation
 * starts. The action finishes when that animation ends.
 */
using Dranera.Troopers.Common.Simulation;
using UnityEngine;

public sealed class TeleportationAction : ActiveBattleAction
{
    private readonly Dranera.Troopers.Common.Simulation.Position targetPositionOnGrid;
    private readonly Vector3 offsetFromCellCenter;
    private readonly BattleSoldierView actor;
    private readonly Vector3 finalLookTarget;
    private readonly bool sameFinalRotation;

    /// <summary>
    /// Holds the target cell center until Execute adds the offset; the sum is then used for the
    /// effect, the final position and the facing direction.
    /// </summary>
    private Vector3 targetPositionInSpace;

    /// <summary>
    /// Creates a teleportation action. After soldier has teleported he doesn't change initial rotation.
    /// </summary>
    public TeleportationAction(SoldierIdentity actorIdentity, int actorActionPoints, Grid grid, ActionName actionName, Dranera.Troopers.Common.Simulation.Position position, Vector3 offsetFromCellCenter)
        : base(actorIdentity, actorActionPoints, grid, actionName)
    {
        AssertUtils.NotNull(actorIdentity, "actorIdentity");
        actor = grid.GetAliveSoldier(actorIdentity);
        AssertUtils.NotNull(actor, "Actor");
        targetPositionOnGrid = position;
        this.offsetFromCellCenter = offsetFromCellCenter;
        targetPositionInSpace = Grid.GetCellPosition(position);
        sameFinalRotation = true;
    }

    /// <summary>
    /// Creates a teleportation action. After soldier has teleported he looks to finalActorLookTarget point.
    /// </summary>
    public TeleportationAction(SoldierIdentity actorIdentity, int actorActionPoints, Grid grid, ActionName actionName, Dranera.Troopers.Common.Simulation.Position position, Vector3 offsetFromCellCenter, Vector3 finalActorLookTarget)
        : this(actorIdentity, actorActionPoints, grid, actionName, position, offsetFromCellCenter)
    {
        finalLookTarget = finalActorLookTarget;
        // The chained constructor first sets sameFinalRotation to true; this line overrides it.
        sameFinalRotation = false;
    }

    public override void Execute()
    {
        base.Execute();
        Logger.Log(
            string.Format("Execute TELEPORT ACTION. From - {0}, to - {1}; Actor - {2}", actor.PositionOnGrid, targetPositionOnGrid, actor.Identity),
            LogTag.ACTIONS_EXECUTION);

        targetPositionInSpace += offsetFromCellCenter;

        var teleportationEffect = new TeleportationEffect(actor, actor.transform.position, targetPositionInSpace);
        teleportationEffect.Apply();

        actor.AnimatedSoldier.SoldierdDisappeared += Actor_SoldierDisappeared;
        actor.AnimatedSoldier.TeleportationIn();
    }

    private void SoldierShowUp()
    {
        actor.PositionOnGrid = targetPositionOnGrid;
        actor.transform.position = targetPositionInSpace;

        if (!sameFinalRotation)
        {
            // Faces along the vector from the landing point to the look target. Example: landing
            // at (2,0,2) with a target of (2,0,5) gives the direction (0,0,3), so the soldier
            // faces +Z.
            actor.transform.rotation = Quaternion.LookRotation(finalLookTarget - targetPositionInSpace, Vector3.up);
        }
        
        // Subscribed here, so only an AnimationFinished raised after the reappear stage starts can
        // end the action.
        actor.AnimatedSoldier.AnimationFinished += Actor_TeleportationOutEnded;
        actor.AnimatedSoldier.TeleportationOut();
    }

    private void Actor_SoldierDisappeared(FightingAnimatedSoldier actor)
    {
        // The parameter shadows the field, so this.actor names the view whose event was
        // subscribed.
        this.actor.AnimatedSoldier.SoldierdDisappeared -= Actor_SoldierDisappeared;
        SoldierShowUp();
    }

    private void Actor_TeleportationOutEnded(FightingAnimatedSoldier actor)
    {
        this.actor.AnimatedSoldier.AnimationFinished -= Actor_TeleportationOutEnded;
        OnFinished();
    }
}
