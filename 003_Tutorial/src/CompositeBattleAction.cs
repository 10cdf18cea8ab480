/*
 * Runs a list of subactions one after another, starting each only when the previous one raises
 * Finished. Subclasses fill the list through the protected add, insert, replace and remove methods
 * before Execute is called. Execute starts at the current index, and the Finished handler advances
 * the index and starts the next subaction. After the last one, the composite calls OnFinished
 * itself.
 */
using Dranera.Troopers.Common.Simulation;
using System;
using System.Collections.Generic;

/// <summary>
/// Action contains inner actions those will be executed one by one.
/// </summary>
public abstract class CompositeBattleAction : BattleAction
{
    /// <summary>
    /// Holds the running subaction so the Finished handler can unsubscribe from exactly that
    /// instance.
    /// </summary>
    private IExecutable currentSubaction;
    private int currentActionIndex;
    private readonly List<IExecutable> subactions = new List<IExecutable>(4);

    protected CompositeBattleAction(Grid grid, ActionName actionName)
        : base(grid, actionName)
    {
    }

    public List<BattleAction> SubactionsQueue
    {
        get
        {
            // Returns a new list, so changes to it do not affect the stored subactions. The cast
            // throws InvalidCastException for any subaction that is not a BattleAction.
            var executableActions = subactions.ToArray();
            var actions = new List<BattleAction>(executableActions.Length);
            
            foreach (var action in executableActions)
            {
                actions.Add((BattleAction)action);
            }

            return actions;
        }
    }

    public sealed override void Execute()
    {
        if (subactions.Count > 0)
        {
            // A composite with no subactions would never raise Finished, so it throws here
            // instead.
            ProcessNextSubAction();
        }
        else
        {
            throw new InvalidOperationException("Trying to execute Composite Acton with 0 sub-actions.");
        }
    }

    protected void AddSubaction(IExecutable subaction)
    {
        subactions.Add(subaction);
    }

    /// <summary>
    /// Replaces the subaction at the specified index.
    /// </summary>
    /// <param name="subaction">The subaction.</param>
    /// <param name="index">The index.</param>
    protected void ReplaceSubaction(IExecutable subaction, int index)
    {
        // The List indexer throws ArgumentOutOfRangeException when index is outside 0 to Count-1.
        subactions[index] = subaction;
    }

    protected void InsertSubaction(IExecutable subaction, int index)
    {
        subactions.Insert(index, subaction);
    }

    protected void RemoveSubaction(int index)
    {
        subactions.Remove(subactions[index]);
    }

    private void ProcessNextSubAction()
    {
        // When a subaction raises Finished synchronously inside Execute, the next one starts
        // inside that same call, so the whole chain can run on one call stack.
        if (currentActionIndex < SubactionsQueue.Count)
        {
            currentSubaction = subactions[currentActionIndex];
            currentSubaction.Finished += CurrentSubaction_Finished;
            Logger.Log(string.Format("Execute COMPOSITE action {0}, sub-action {1}", GetType().Name, currentSubaction.GetType().Name), "ACTIONS_EXECUTION");
            currentSubaction.Execute();
        }
        else
        {
            OnFinished();
        }
    }

    private void CurrentSubaction_Finished()
    {
        // The handler is detached before advancing, so a later Finished from this subaction, or
        // the same instance appearing again in the list, does not advance the index twice.
        currentSubaction.Finished -= CurrentSubaction_Finished;
        currentActionIndex++;
        ProcessNextSubAction();
    }
}
