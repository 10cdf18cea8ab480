/*
 * Turns a simulation's action logs into a strictly ordered list of executables. It creates one
 * battle action per log, in log order, and can append a battle-finished action at the end. The
 * combining pass then merges neighbours before the list is returned as IExecutable.
 */
using System;
using System.Collections.Generic;
using Dranera.Troopers.Common.Simulation;

public sealed class OrderedActionsProvider : IActionsProvider
{
    private readonly SimulationInfo simulationInfo;
    private readonly Grid battleGrid;
    private readonly BattleActionsFactory actionsFactory;
    private readonly BattleActionsCombining<BattleAction> battleActionsCombining;
    private readonly bool generateBattleFinishedEvent;

    public OrderedActionsProvider(Grid grid, SimulationInfo simulationInfo, Battle battle, bool generateBattleFinishedEvent)
    {
        this.battleActionsCombining = new BattleActionsCombining<BattleAction>();
        this.actionsFactory = new BattleActionsFactory(grid, battle);
        this.simulationInfo = simulationInfo;
        this.battleGrid = grid;
        this.generateBattleFinishedEvent = generateBattleFinishedEvent;
    }

    public IEnumerable<IExecutable> CreateActions()
    {
        var battleActions = new List<BattleAction>();

        foreach (var log in simulationInfo.ActionLogs)
        {
            var actionExec = actionsFactory.CreateAction(log);
            // The cast requires the factory to return a BattleAction for every log; anything else
            // throws InvalidCastException.
            battleActions.Add((BattleAction)actionExec);
        }

        if (generateBattleFinishedEvent)
        {
            // It is appended before combining, so, unlike in the parallel provider, it takes part
            // in the combining pass as the last element.
            var finishedAction = new BattleFinishedAction(battleGrid) { DebugInfo = "Battle Finished Action" };
            battleActions.Add(finishedAction);
        }

        Logger.Log($"Create actions. Action logs count: {battleActions.Count}", Tags.BATTLE);

        var combinedActions = battleActionsCombining.TryCombine(battleActions);
        return GetExecutables(combinedActions);
    }

    private IList<IExecutable> GetExecutables(List<BattleAction> battleActions)
    {
        // Copies into a new list so the combined List<BattleAction> is exposed only as
        // IExecutable.
        var executables = new List<IExecutable>(battleActions.Count);
        foreach (var battleAction in battleActions)
        {
            executables.Add(battleAction);
        }

        return executables;
    }
}
