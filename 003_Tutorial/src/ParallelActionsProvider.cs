/*
 * Replays a simulation's logs in parallel groups. Logs are placed into ordered sets so that each
 * log comes after every set it depends on, and each set is expanded into index-tagged battle
 * actions. Neighbouring actions are then combined and regrouped by index into ActionsSet
 * executables that run in index order. The optional battle-finished action is appended after all
 * sets and is not combined.
 */
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common.Simulation;

public sealed class ParallelActionsProvider : IActionsProvider
{
    private readonly SimulationInfo simulationInfo;
    private readonly BattleActionsFactory actionsFactory;
    private readonly Grid battleGrid;
    private readonly bool generateBattleFinishedEvent;
    private readonly BattleActionsCombining<IndexedBattleAction> actionsCombining;

    public ParallelActionsProvider(Grid grid, SimulationInfo simulationInfo, Battle battle, bool generateBattleFinishedEvent)
    {
        this.actionsFactory = new BattleActionsFactory(grid, battle);
        this.actionsCombining = new BattleActionsCombining<IndexedBattleAction>();
        this.simulationInfo = simulationInfo;
        this.battleGrid = grid;
        this.generateBattleFinishedEvent = generateBattleFinishedEvent;
    }

    public IEnumerable<IExecutable> CreateActions()
    {
        var logs = simulationInfo.ActionLogs.ToArray();
        var logsSets = GetLogsSets(logs);
        var indexedActions = GetIndexedActions(logsSets);
        var combinedIndexedActions = actionsCombining.TryCombine(indexedActions);
        var actionSets = GetActionSets(combinedIndexedActions);

        var executables = new List<IExecutable>();

        foreach (var set in actionSets)
        {
            executables.Add(set);
        }

        if (generateBattleFinishedEvent)
        {
            var finishedAction = new BattleFinishedAction(battleGrid) { DebugInfo = "Battle Finished Action" };
            executables.Add(finishedAction);
        }

        return executables;
    }
    
    private List<ActionLogsSet> GetLogsSets(ActionLog[] logs)
    {
        var logsCount = logs.Length;
        // This is only a capacity hint for the list.
        var averageSetsCount = logsCount / 2;

        var logsSets = new List<ActionLogsSet>(averageSetsCount);

        if (logsCount == 0)
        {
            return logsSets;
        }

        logsSets.Add(new ActionLogsSet(logs[0], 0));

        for (int logIndex = 1; logIndex < logsCount; logIndex++)
        {
            var log = logs[logIndex];

            // Sets are scanned from the newest backwards, so the first dependent set found is the
            // latest one, and the log goes into the set right after it. A log that depends on no
            // set lands in set 0. Example: L0 starts set 0; L1 depends on L0, so it opens set 1;
            // independent L2 joins set 0; L3 depends on L1, so it opens set 2. The result is {L0,
            // L2}, {L1}, {L3}.
            for (int setIndex = logsSets.Count - 1; setIndex >= 0; setIndex--)
            {
                var set = logsSets[setIndex];
                var isFirstSet = setIndex == 0;
                var isLastSet = setIndex == logsSets.Count - 1;

                var isDependentLog = set.IsDependent(log);
                if (isDependentLog && isLastSet)
                {
                    var newSet = new ActionLogsSet(log, logsSets.Count);
                    logsSets.Add(newSet);
                    break;
                }

                if (isDependentLog)
                {
                    var existedSet = logsSets[setIndex + 1];
                    existedSet.AddLog(log);
                    break;
                }

                if (isFirstSet)
                {
                    set.AddLog(log);
                }
            }
        }

        return logsSets;
    }

    private List<IndexedBattleAction> GetIndexedActions(List<ActionLogsSet> logsSets)
    {
        var indexedActions = new List<IndexedBattleAction>(logsSets.Count * 2);
        foreach (var logsSet in logsSets)
        {
            var actions = logsSet.ExpandToIndexedActions(actionsFactory);
            indexedActions.AddRange(actions);
        }

        return indexedActions;
    }
    
    private List<ActionsSet> GetActionSets(List<IndexedBattleAction> indexedActions)
    {
        var actionSets = new List<ActionsSet>(indexedActions.Count);

        foreach (var indexedAction in indexedActions)
        {
            ActionsSet set;
            // Actions with the same Index share one ActionsSet and keep their order from the
            // combined list. The lookup is a linear scan of the sets built so far.
            if (TryGetIndexedSet(actionSets, indexedAction.Index, out set))
            {
                set.AddExecutable(indexedAction.Action);
            }
            else
            {
                var newSet = new ActionsSet(indexedAction.Index);
                newSet.AddExecutable(indexedAction.Action);
                actionSets.Add(newSet);
            }
        }

        // Sorting by Index fixes the execution order whatever order the indices first appeared in.
        // Each Index occurs only once here, so the unstable sort has no equal keys to swap.
        actionSets.Sort((set1, set2) => set1.Index.CompareTo(set2.Index));

        return actionSets;
    }

    private bool TryGetIndexedSet(List<ActionsSet> actionsSets, int setIndex, out ActionsSet set)
    {
        // The out parameter is set to null first because it must also be assigned on the not-found
        // path.
        set = null;
        foreach (var actionSet in actionsSets)
        {
            if (actionSet.Index == setIndex)
            {
                set = actionSet;
                return true;
            }
        }

        return false;
    }
}
