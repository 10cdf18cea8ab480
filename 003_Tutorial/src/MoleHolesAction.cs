/*
 * Moves the actor to another grid cell through a disappear-and-reappear sequence. Execute runs the
 * base step, applies a MoleHolesEffect from the current position to the target, hooks
 * SoldierdDisappeared, and plays TeleportationIn. When the soldier disappears, its grid position
 * and transform move to the target and may turn toward a look target, and then TeleportationOut
 * plays. The action finishes when that animation ends.
 */
using Dranera.Troopers.Common.Simulation;
using UnityEngine;

public sealed class MoleHolesAction : ActiveBattleAction
{
    private readonly Position targetPositionOnGrid;
    private readonly Vector3 offsetFromCellCenter;
    private readonly Vector3 finalLookTarget;
    /// <summary>
    /// True when no final look target is given, so the soldier keeps its current rotation after the
    /// move.
    /// </summary>
    private readonly bool sameFinalRotation;
    private readonly BattleSoldierView actor;

    private Vector3 targetPositionInSpace;

    public MoleHolesAction(SoldierIdentity actorIdentity, int actorActionPoints, Grid grid, ActionName actionName, Position position, Vector3 offsetFromCellCenter)
        : base(actorIdentity, actorActionPoints, grid, actionName)
    {
        AssertUtils.NotNull(actorIdentity, "actorIdentity");

        actor = grid.GetAliveSoldier(actorIdentity);
        AssertUtils.NotNull(actor, "Actor");

        targetPositionOnGrid = position;
        this.offsetFromCellCenter = offsetFromCellCenter;
        // Holds the cell center until Execute adds the offset.
        targetPositionInSpace = Grid.GetCellPosition(position);

        sameFinalRotation = true;
    }

    public MoleHolesAction(SoldierIdentity actorIdentity, int actorActionPoints, Grid grid, ActionName actionName, 
                           Position position, Vector3 offsetFromCellCenter, Vector3 finalActorLookTarget)
        : this(actorIdentity, actorActionPoints, grid, actionName, position, offsetFromCellCenter)
    {
        // Set after the chained constructor, which left sameFinalRotation true.
        finalLookTarget = finalActorLookTarget;
        sameFinalRotation = false;
    }

    public override void Execute()
    {
        base.Execute();

        Logger.Log(string.Format("Execute MOLE HOLES ACTION. From - {0}, to - {1}; Actor - {2}", actor.PositionOnGrid, targetPositionOnGrid, actor.Identity), "ACTIONS_EXECUTION");

        // Example: a cell center of (2,0,4) plus an offset of (0.5,0,0) gives (2.5,0,4); both the
        // effect and the later teleport use this point.
        targetPositionInSpace = targetPositionInSpace + offsetFromCellCenter;
        var effect = new MoleHolesEffect(actor, actor.transform.position, targetPositionInSpace);
        effect.Apply();

        actor.AnimatedSoldier.SoldierdDisappeared += Actor_SoldierDisappeared;
        actor.AnimatedSoldier.TeleportationIn();
    }
    
    private void SoldierShowUp()
    {
        // The grid position and world position change while the soldier is hidden.
        actor.PositionOnGrid = targetPositionOnGrid;
        actor.transform.position = targetPositionInSpace;

        if (!sameFinalRotation)
        {
            // The look direction runs from the new position to the target, using world up.
            actor.transform.rotation = Quaternion.LookRotation(finalLookTarget - targetPositionInSpace, Vector3.up);
        }

        // Hooked before TeleportationOut, so the end of that animation is caught.
        actor.AnimatedSoldier.AnimationFinished += Actor_TeleportationOutEnded;
        actor.AnimatedSoldier.TeleportationOut();
    }

    private void Actor_SoldierDisappeared(FightingAnimatedSoldier actor)
    {
        this.actor.AnimatedSoldier.SoldierdDisappeared -= Actor_SoldierDisappeared;
        SoldierShowUp();
    }

    private void Actor_TeleportationOutEnded(FightingAnimatedSoldier actor)
    {
        this.actor.AnimatedSoldier.AnimationFinished -= Actor_TeleportationOutEnded;
        OnFinished();
    }
}
