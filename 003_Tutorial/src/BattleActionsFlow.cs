/*
 * Runs a fixed list of battle actions one after another, starting the next only when the current
 * one raises its Finished event. In normal mode each finish dequeues the next action at once. In
 * battle debug mode a finish only enables a "Next Action" button drawn by OnGUIDebug, and pressing
 * it advances the queue. StopExecution lets the running action complete, then drops the rest of
 * the queue and calls the stop callback instead of raising Finished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class BattleActionsFlow
{
    private Queue<IExecutable> actions;

    private IExecutable currentAction;

    private Action onBattleStopped;

    /// <summary>
    /// Queue size recorded in StartExecution and used only for the "n/total" labels in debug mode.
    /// </summary>
    private int totalActionsCount;

    private bool readyForNextAction;

    private string currentActionInfo;

    private string nextActionInfo;

    private int currentActionIndex;

    public BattleActionsFlow(IEnumerable<IExecutable> actions)
    {
        // The queue copies the sequence once, so later changes to the caller's collection do not
        // affect the flow.
        this.actions = new Queue<IExecutable>(actions);
        Logger.Log(string.Format("Initialize actions flow. Actions count: {0}", this.actions.Count), LogTag.BATTLE);
    }

    public bool IsFlowInterrupted { get; private set; }

    public bool IsExecutionActive { get; private set; }

    public event Action Finished;

    public void StartExecution()
    {
        IsExecutionActive = true;

        // In debug mode nothing runs yet; the first button press starts action 1.
        if (DebugConfig.BattleDebugMode)
        {
            readyForNextAction = true;
        }
        else
        {
            HandleNextAction();
        }

        totalActionsCount = actions.Count;
    }

    /// <summary>
    /// Takes effect only when the current action ends: Action_Finished sees the flag and runs the
    /// optional callback in place of the next action.
    /// </summary>
    public void StopExecution(Action onCurrentActionFinished = null)
    {
        IsFlowInterrupted = true;
        onBattleStopped = onCurrentActionFinished;
    }

    private void HandleNextAction()
    {
        if (actions.Count > 0)
        {
            bool isDebugMode = DebugConfig.BattleDebugMode;
            if (isDebugMode)
            {
                // Keeps the button disabled while the action runs; if the action finishes inside
                // Execute, Action_Finished sets this back to true before Execute returns.
                readyForNextAction = false;
            }

            currentActionIndex++;
            currentAction = actions.Dequeue();
            // Subscribing before Execute matters: an action that calls OnFinished inside Execute
            // would otherwise finish unseen and the flow would stall. In normal mode such a finish
            // nests the next HandleNextAction call inside this one.
            currentAction.Finished += Action_Finished;
            currentAction.Execute();

            if (isDebugMode)
            {
                currentActionInfo = string.Format("Action {0}/{1}\n{2}", currentActionIndex, totalActionsCount, currentAction.DebugInfo);
                nextActionInfo = actions.Count > 0 ? string.Format("Next Action {0}/{1}\n{2}", currentActionIndex + 1, totalActionsCount, actions.Peek().DebugInfo) : string.Empty;
            }

            Logger.Log(string.Format("Action number {0}. Info: \n{1}", currentActionIndex, currentAction.DebugInfo), LogTag.BATTLE);
        }
        else
        {
            // In debug mode this is reached by one extra button press after the last action has
            // finished.
            FinishExecution();
        }
    }

    private void Action_Finished()
    {
        currentAction.Finished -= Action_Finished;

        if (!TryInterruptFlow())
        {
            if (DebugConfig.BattleDebugMode)
            {
                readyForNextAction = true;
            }
            else
            {
                HandleNextAction();
            }
        }
    }

    private bool TryInterruptFlow()
    {
        if (IsFlowInterrupted)
        {
            // An interrupted flow ends without raising Finished; only the callback given to
            // StopExecution is notified, and it is cleared after its one call.
            IsExecutionActive = false;
            ResetDebugValues();
            OnBattleStopped();
            actions.Clear();
            actions = null;
        }

        return IsFlowInterrupted;
    }

    private void FinishExecution()
    {
        IsExecutionActive = false;
        ResetDebugValues();
        OnFinished();
    }

    private void OnBattleStopped()
    {
        if (onBattleStopped != null)
        {
            onBattleStopped();
            onBattleStopped = null;
        }
    }

    private void OnFinished()
    {
        Action handler = Finished;
        if (handler != null)
        {
            handler();
        }
    }

    private DebugConfiguration DebugConfig
    {
        get { return DebugConfiguration.Instance; }
    }

    /// <summary>
    /// Uses GUILayout, so it has to be called from a MonoBehaviour's OnGUI.
    /// </summary>
    public void OnGUIDebug()
    {
        if (DebugConfig.BattleDebugMode)
        {
            // Changes the shared skin's box style, so every later box drawn with this skin is
            // left-aligned too.
            GUI.skin.box.alignment = TextAnchor.MiddleLeft;
            GUILayout.Space(50);
            GUI.enabled = readyForNextAction;
            if (GUILayout.Button("Next Action", GUILayout.Height(35), GUILayout.MaxWidth(150)))
            {
                HandleNextAction();
            }

            GUI.enabled = true;

            if (!string.IsNullOrEmpty(currentActionInfo))
            {
                // Info text containing "Combined" is drawn green; the color is reset to white
                // after each box.
                if (currentActionInfo.Contains("Combined"))
                {
                    GUI.color = Color.green;
                }

                GUILayout.Box(currentActionInfo);
                GUI.color = Color.white;
            }

            if (!string.IsNullOrEmpty(nextActionInfo))
            {
                if (nextActionInfo.Contains("Combined"))
                {
                    GUI.color = Color.green;
                }

                GUILayout.Box(nextActionInfo);
                GUI.color = Color.white;
            }
        }
    }

    private void ResetDebugValues()
    {
        currentActionInfo = string.Empty;
        nextActionInfo = string.Empty;
    }
}
