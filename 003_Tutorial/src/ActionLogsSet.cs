using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common.Simulation;

/// <summary>
/// Logs of the battle that the replay plays at the same time. A log depends on the set when it
/// involves a soldier or a cell that a log of the set involves (its actor, its targets, the
/// soldiers it damages, heals or buffs, the cells it moves or aims to), or when either names no
/// soldier at all (a round's start, an air strike): those wait for everything before them, and
/// everything after them waits for them.
/// </summary>
public sealed class ActionLogsSet
{
    private readonly List<ActionLog> logs = new List<ActionLog>();
    private readonly HashSet<SoldierIdentity> soldiers = new HashSet<SoldierIdentity>();
    private readonly HashSet<Position> cells = new HashSet<Position>();
    private bool hasGlobalLog;

    public ActionLogsSet(ActionLog log, int index)
    {
        Index = index;
        AddLog(log);
    }

    /// <summary>
    /// The set's place in the replay's order.
    /// </summary>
    public int Index { get; private set; }

    public void AddLog(ActionLog log)
    {
        AssertUtils.NotNull(log, "log");

        logs.Add(log);
        if (IsGlobal(log))
        {
            hasGlobalLog = true;
        }

        soldiers.UnionWith(GetSoldiers(log));
        cells.UnionWith(GetCells(log));
    }

    public bool IsDependent(ActionLog log)
    {
        AssertUtils.NotNull(log, "log");

        return hasGlobalLog
               || IsGlobal(log)
               || GetSoldiers(log).Any(soldiers.Contains)
               || GetCells(log).Any(cells.Contains);
    }

    /// <summary>
    /// The set's battle actions, in the order of their logs, all at the set's index.
    /// </summary>
    public IEnumerable<IndexedBattleAction> ExpandToIndexedActions(BattleActionsFactory actionsFactory)
    {
        AssertUtils.NotNull(actionsFactory, "actionsFactory");

        return logs.Select(log => new IndexedBattleAction((BattleAction)actionsFactory.CreateAction(log), Index)).ToList();
    }

    private static bool IsGlobal(ActionLog log)
    {
        return log.SoldierId == null;
    }

    private static IEnumerable<SoldierIdentity> GetSoldiers(ActionLog log)
    {
        var result = new List<SoldierIdentity>();
        if (log.SoldierId != null)
        {
            result.Add(log.SoldierId);
        }

        foreach (var parameter in log.Parameters.Parameters.Values)
        {
            AddSoldiers(result, parameter);
        }

        return result;
    }

    private static void AddSoldiers(List<SoldierIdentity> result, object parameter)
    {
        var soldierId = parameter as SoldierIdentity;
        var damageLog = parameter as DamageLog;
        var damageItem = parameter as DamageLogItem;
        var healLog = parameter as HealLog;
        var healItem = parameter as HealLogItem;
        var buffImpact = parameter as SoldierBuffStatImpact;
        var soldierIds = parameter as IEnumerable<SoldierIdentity>;
        var buffImpacts = parameter as IEnumerable<SoldierBuffStatImpact>;

        if (soldierId != null)
        {
            result.Add(soldierId);
        }
        else if (damageLog != null)
        {
            foreach (var item in damageLog.Items)
            {
                AddSoldiers(result, item);
            }
        }
        else if (damageItem != null)
        {
            result.Add(damageItem.SoldierId);
            result.Add(damageItem.TargetSoldierId);
            result.AddRange(damageItem.DamageEffects.Select(effect => effect.Target));
        }
        else if (healLog != null)
        {
            result.AddRange(healLog.Items.Select(item => item.SoldierId));
        }
        else if (healItem != null)
        {
            result.Add(healItem.SoldierId);
        }
        else if (buffImpact != null)
        {
            result.Add(buffImpact.SoldierIdentity);
        }
        else if (soldierIds != null)
        {
            result.AddRange(soldierIds);
        }
        else if (buffImpacts != null)
        {
            result.AddRange(buffImpacts.Select(impact => impact.SoldierIdentity));
        }

        result.RemoveAll(id => id == null);
    }

    private static IEnumerable<Position> GetCells(ActionLog log)
    {
        return log.Parameters.Parameters.Values.OfType<Position>();
    }
}
