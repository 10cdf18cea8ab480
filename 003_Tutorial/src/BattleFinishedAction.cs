/*
 * Ends the battle on screen: every alive soldier drops all its effects and plays the victory
 * animation, and then the action finishes synchronously.
 */
using Dranera.Troopers.Common.Simulation;
using System.Collections.Generic;

public sealed class BattleFinishedAction : BattleAction
{
    public BattleFinishedAction(Grid grid)
        : base(grid, ActionName.BattleFinished)
    {

    }

    public override void Execute()
    {
        Logger.Log("Execute BATTLE FINISHED ACTION.", "ACTIONS_EXECUTION");

        IList<BattleSoldierView> soldiers = Grid.GetAliveSoldiers();

        for (int i = 0; i < soldiers.Count; i++)
        {
            BattleSoldierView soldier = soldiers[i];

            // Effects are cleared before the victory animation starts.
            soldier.Effects.DiscardAllEffects();
            soldier.AnimatedSoldier.Victory();
        }

        OnFinished();
    }
}
