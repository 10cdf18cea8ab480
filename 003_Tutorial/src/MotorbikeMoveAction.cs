/*
 * Moves a soldier to a target cell by hiding its view and playing a bike animation in its place,
 * driven by events from the bike's animation controller. Execute shows the bike at the soldier's
 * current cell. When preparation ends, the bike drives to the target cell center. When hiding
 * ends, the soldier reappears where the bike stopped and the action finishes.
 */
using System;
using Dranera.Troopers.Common.Simulation;
using UnityEngine;

public sealed class MotorbikeMoveAction : ActiveBattleAction
{
    private readonly BattleSoldierView actor;
    private readonly Dranera.Troopers.Common.Simulation.Position targetPositionOnGrid;

    private CheOnBikeAnimController animController;
    private GameObject cheBiker;

    public MotorbikeMoveAction(
        SoldierIdentity actorIdentity, 
        int actorActionPoints,
        Grid grid, 
        ActionName actionName,
        Dranera.Troopers.Common.Simulation.Position targetPositionOnGrid)
        : base(actorIdentity, actorActionPoints, grid, actionName)
    {
        AssertUtils.NotNull(actorIdentity, "actorIdentity");
        actor = grid.GetAliveSoldier(actorIdentity);
        AssertUtils.NotNull(actor, "Actor");
        this.targetPositionOnGrid = targetPositionOnGrid;
    }

    public override void Execute()
    {
        base.Execute();
        Logger.Log(string.Format("Execute CHE'S MOTORBIKE ACTION. From - {0}, to - {1}; Actor - {2}", actor.PositionOnGrid, targetPositionOnGrid, actor.Identity), LogTag.ACTIONS_EXECUTION);

        var cheInitialPosition = Grid.GetCellPosition(actor.PositionOnGrid);
        cheBiker = CreateCheBiker(cheInitialPosition);
        // The soldier view stays inactive until HideBikeFinished, so it is not seen during the
        // ride.
        actor.gameObject.SetActive(false);

        animController = cheBiker.GetComponent<CheOnBikeAnimController>();
        animController.EventListener.MovePreparationFinished += AnimController_MovePreparationFinished;
        animController.RevealBike();
    }

    private GameObject CreateCheBiker(Vector3 cheInitialPosition)
    {
        throw new NotImplementedException("Not a feature of PT 2.0.");
    }

    private void AnimController_MovePreparationFinished()
    {
        animController.EventListener.MovePreparationFinished -= AnimController_MovePreparationFinished;
        // Each handler removes itself and subscribes the next one, so the steps run once each and
        // in order: reveal, drive, hide.
        animController.EventListener.HideBikeFinished += EventListener_HideBikeFinished;

        var targetCellPosition = Grid.GetCellPosition(targetPositionOnGrid);
        animController.DriveBike(targetCellPosition);
    }

    private void EventListener_HideBikeFinished()
    {
        animController.EventListener.HideBikeFinished -= EventListener_HideBikeFinished;

        actor.PositionOnGrid = targetPositionOnGrid;
        // Uses the bike's final transform rather than the cell center, so the soldier reappears
        // exactly where the bike ended.
        actor.transform.position = cheBiker.transform.position;
        actor.gameObject.SetActive(true);
        actor.AnimatedSoldier.StartSteady();

        UnityEngine.Object.Destroy(cheBiker);

        OnFinished();
    }
}
