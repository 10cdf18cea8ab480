/*
 * Moves a soldier along world-space waypoints to a target cell and updates its grid position when
 * the running animation reports that the move has ended. Consecutive moves of the same soldier can
 * be merged: the merged action keeps this start, appends the other action's waypoints, and takes
 * that action's final cell and action points. GetPath turns the waypoints into a path from the
 * soldier's current world position, stopping short of the last cell center by OffsetFromCenter.
 */
using System;
using System.Collections.Generic;
using Dranera.Troopers.Common.Simulation;
using UnityEngine;

public sealed class MoveAction : ActiveBattleAction
{
    /// <summary>
    /// Starts with the target cell center; combining appends further cell centers in order.
    /// </summary>
    private readonly List<Vector3> wayPoints = new List<Vector3>(4);
    private Dranera.Troopers.Common.Simulation.Position position;

    private readonly bool moveForward;

    public MoveAction(SoldierIdentity actorIdentity, int soldierActionPoints, Grid grid, Dranera.Troopers.Common.Simulation.Position position, float offsetFromCenter, ActionName actionName, bool moveForward = true)
        : base(actorIdentity, soldierActionPoints, grid, actionName)
    {

        this.moveForward = moveForward;
        this.position = position;
        Vector3 targetWorldPosition = grid.GetCellPosition(position);
        wayPoints.Add(targetWorldPosition);
        OffsetFromCenter = offsetFromCenter;
    }

    public SoldierIdentity ActorId
    {
        get { return Actor.Identity; }
    }

    public float OffsetFromCenter { get; private set; }

    public override void Execute()
    {
        base.Execute();
        Logger.Log(
            string.Format("Execute MOVE ACTION, target position - {0}; Actor - {1}", position, Actor.Identity),
            LogTag.ACTIONS_EXECUTION);

        var path = GetPath();
        Actor.AnimatedSoldier.Run(path, moveForward, 1.0f);

        Actor.AnimatedSoldier.MoveEnded += Actor_MoveEnded;
    }

    public override bool CanCombineWithAction(ICombinableAction action)
    {
        var moveActionToCombine = action as MoveAction;
        if (moveActionToCombine != null)
        {
            // Only another MoveAction for the same soldier can be merged; any other action is
            // refused.
            return moveActionToCombine.ActorId == Actor.Identity;
        }
        return false;
    }

    public override void CombineWithAction(ICombinableAction action)
    {
        if (!CanCombineWithAction(action))
        {
            throw new NotSupportedException(string.Format("Cannot combine {0} with {1}.", GetType().Name, action.GetType().Name));
        }

        var actionToCombineAsMove = action as MoveAction;

        if (actionToCombineAsMove != null)
        {
            CombineWithMoveAction(actionToCombineAsMove);
        }
    }

    private void CombineWithMoveAction(MoveAction action)
    {
        wayPoints.AddRange(action.wayPoints);
        position = action.position;
        // The later action's value replaces this one, so the merged action carries the points left
        // after the last step.
        ActorActionPoints = action.ActorActionPoints;
        Logger.Log(string.Format("Combine two MoveActions. Current number of waypoints is {0}", wayPoints.Count), LogTag.POSTPROCESSOR);
    }

    private void Actor_MoveEnded(FightingAnimatedSoldier runner)
    {
        Actor.AnimatedSoldier.MoveEnded -= Actor_MoveEnded;
        FinishAction();
    }

    private void FinishAction()
    {
        // The grid position changes only after the animation ends, so during the run the soldier
        // still occupies its start cell on the grid.
        Actor.PositionOnGrid = position;
        OnFinished();
    }

    private Vector3[] GetPath()
    {
        var path = new List<Vector3>();
        var actorInitialPosition = Actor.transform.position;
        int waypointsCount = wayPoints.Count;
        var targetPosition = wayPoints[waypointsCount - 1];

        // Pulls the final point back toward the start by OffsetFromCenter along the straight line
        // from the soldier's start, not from the previous waypoint. Example: start (0,0,0), last
        // waypoint (4,0,0) and offset 1 give (3,0,0).
        targetPosition += (actorInitialPosition - targetPosition).normalized * OffsetFromCenter;

        path.Add(actorInitialPosition);
        // Intermediate waypoints are used as they are; the last one is replaced by the offset
        // target.
        for (int i = 0; i < waypointsCount - 1; i++)
        {
            path.Add(wayPoints[i]);
        }
        path.Add(targetPosition);
        return path.ToArray();
    }
}
