/*
 * Executing action that knocks a victim back to a grid cell. OnExecute subscribes to the
 * knockback-finished event and starts the knockback toward the cell center. The action moves on to
 * the next one only when the knockback ends. OnBreak unsubscribes and drops its references.
 */
using Dranera.Troopers.Common.Simulation;
using Dranera.Unity;
using UnityEngine;

public sealed class ThrowSoldierAction : ExecutingAction
{
    private Grid grid;
    private BattleSoldierView victim;
    private Position throwPosition;

    public ThrowSoldierAction(BattleSoldierView victim, Grid grid, Position throwPosition)
    {
        this.grid = grid;
        this.victim = victim;
        this.throwPosition = throwPosition;
    }

    protected override void OnExecute()
    {
        // The subscription is made before the knockback starts.
        victim.AnimatedSoldier.KnockbackFinished += Victim_KnockbackFinished;
        ThrowSoldier();
    }

    protected override void OnBreak()
    {
        victim.AnimatedSoldier.KnockbackFinished -= Victim_KnockbackFinished;
        // References are cleared after unsubscribing, so the action is not reusable after a break.
        victim = null;
        grid = null;
    }

    private void Victim_KnockbackFinished(FightingAnimatedSoldier soldier)
    {
        // The handler detaches itself, so a later knockback of the same soldier does not complete
        // this action twice.
        victim.AnimatedSoldier.KnockbackFinished -= Victim_KnockbackFinished;
        OnComplete();
    }

    private void ThrowSoldier()
    {
        Vector3 throwHexCenterPosition = grid.GetCellPosition(throwPosition);
        victim.AnimatedSoldier.Knockback(throwHexCenterPosition);
        // The grid position changes as soon as the knockback starts, not when it ends.
        victim.PositionOnGrid = throwPosition;
    }

    private void OnComplete()
    {
        InvokeNext();
    }
}
