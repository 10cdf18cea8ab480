using System;
using UnityEngine;

/// <summary>
/// Visualizes and animates exploration of player's mission route.
/// </summary>
public sealed class MissionMapExplorationFlow
{
    /// <summary>
    /// Progress indicator HUD show delay.
    /// </summary>
    private const float PROGRESS_HUD_SHOW_DELAY = 1.5f;

    /// <summary>
    /// Reference to exploring controller.
    /// </summary>
    private readonly IMissionExplorer explorer;
    /// <summary>
    /// Visualization of exploration steps.
    /// </summary>
    private readonly MissionMapExplorationVisualization visualization;
    /// <summary>
    /// Controller of the map chip.
    /// </summary>
    private readonly IMissionMapChipMovement chipMovement;
    /// <summary>
    /// Last node exploration consequence.
    /// </summary>
    private NodeExplorationConsequence lastNodeExplorationConsequence;
    /// <summary>
    /// Last exploration result.
    /// </summary>
    private ExplorationData lastExplorationResult;
    /// <summary>
    /// Previous visited node.
    /// </summary>
    private int previousNode;

    /// <summary>
    /// Fires when starts exploration of the node.
    /// </summary>
    public event Action<NodeExplorationStartedEventArgs> NodeExplorationStarted;
    /// <summary>
    /// Fires when single node's exploration finishes.
    /// </summary>
    public event Action<NodeExplorationFinishedEventArgs> NodeExplorationFinished;
    /// <summary>
    /// Fires when exploration is finished/stopped.
    /// </summary>
    public event Action<ExplorationFinishedEventArgs> Finished;
    /// <summary>
    /// Fires when exploration is aborted.
    /// </summary>
    public event Action<ExplorationAbortedEventArgs> ExplorationAborted;

    /// <summary>
    /// Creates new instance of <see cref="MissionMapExplorationFlow"/>.
    /// </summary>
    /// <param name="explorer">Reference to exploring controller.</param>
    /// <param name="visualization">Exploration visualization.</param>
    /// <param name="chipMovement">Controller of the chip.</param>
    public MissionMapExplorationFlow(IMissionExplorer explorer, MissionMapExplorationVisualization visualization, IMissionMapChipMovement chipMovement)
    {
        this.explorer = explorer;
        this.visualization = visualization;
        this.chipMovement = chipMovement;
    }

    /// <summary>
    /// Starts exploring path to the destination node.
    /// </summary>
    /// <param name="destinationNode">Destination node of the exploration.</param>
    public void Start(int destinationNode)
    {
        // This local hides the field of the same name, so the start result is not stored in the
        // field.
        NodeExplorationConsequence lastNodeExplorationConsequence = explorer.StartExploration(destinationNode);
        if (CanStartCheckpointExploration(lastNodeExplorationConsequence))
        {
            StartCheckpointExploration(lastNodeExplorationConsequence.NextNode);
        }
        else
        {
            // A failed start reports no battle.
            FinishExploration(lastNodeExplorationConsequence, false);
        }
    }

    /// <summary>
    /// Stops exploration.
    /// </summary>
    public void Stop()
    {
        // Every handler is unsubscribed, so a stopped flow raises no more events, whichever step
        // it was in.
        explorer.NodeExplored -= Explorer_NodeExplored;
        chipMovement.CheckpointReached -= ChipMovement_CheckpointReached;
        visualization.Visualized -= Visualization_CheckpointExplorationVisualized;
        visualization.StopVisualization();
    }

    /// <summary>
    /// Continues exploration.
    /// </summary>
    private void ContinueExploration()
    {
        if (CanStartCheckpointExploration(lastNodeExplorationConsequence))
        {
            StartCheckpointExploration(lastNodeExplorationConsequence.NextNode);
        }
        else
        {
            // At the end of a route, the battle flag comes from the last checkpoint's exploration
            // result.
            FinishExploration(lastNodeExplorationConsequence, lastExplorationResult.ExplorationResult == ExplorationResult.Battle);
        }
    }

    /// <summary>
    /// Finishes single exploration path.
    /// </summary>
    /// <param name="lastNodeExplorationConsequence">Last exploration node's explored node description.</param>
    /// <param name="hasBattleBegun">Has the battle started?</param>
    private void FinishExploration(NodeExplorationConsequence lastNodeExplorationConsequence, bool hasBattleBegun)
    {
        // The chip is finalized before abort and finish are raised, so listeners see movement
        // already ended.
        chipMovement.Finish();

        ExplorationAbortedEventArgs e = new ExplorationAbortedEventArgs(lastNodeExplorationConsequence);
        // Aborted is raised even on a normal route end, and always before Finished.
        OnExplorationAborted(e);

        ExplorationFinishedEventArgs e1 = new ExplorationFinishedEventArgs(hasBattleBegun);
        OnFinished(e1);
    }

    /// <summary>
    /// Starts the checkpoint exploration.
    /// </summary>
    private void StartCheckpointExploration(int checkpointNode)
    {
        // The HUD appears only after 1.5 s, so short explorations may never show it.
        PersistentGenericSingleton<ProgressHUD>.Instance.Show(PROGRESS_HUD_SHOW_DELAY);
        // The start node is taken before the explorer advances, so the path runs from here to the
        // new current node.
        previousNode = explorer.MissionState.CurrentNode;
        ExploreNextCheckpoint(checkpointNode);
    }

    /// <summary>
    /// Finishes the current checkpoint exploration.
    /// </summary>
    private void FinishCurrentCheckpointExploration()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        PersistentGenericSingleton<ProgressHUD>.Instance.DisableInput();
        FinishNodeExploration();
    }

    /// <summary>
    /// Starts node exploration.
    /// </summary>
    /// <param name="nextNode">Next node to visit.</param>
    private void StartNodeExploration(int nextNode)
    {
        NodeExplorationStartedEventArgs e = new NodeExplorationStartedEventArgs(nextNode);
        OnNodeExplorationStarted(e);
    }

    /// <summary>
    /// Finishes the node exploration.
    /// </summary>
    private void FinishNodeExploration()
    {
        // This is read after the explorer has advanced, so it reports the node just reached.
        NodeExplorationFinishedEventArgs e = new NodeExplorationFinishedEventArgs(explorer.MissionState.CurrentNode, lastExplorationResult.IsNodeExplored);
        OnNodeExplorationFinished(e);
    }

    /// <summary>
    /// Moves the player's chip on the map.
    /// </summary>
    /// <param name="path">Instructions of player's route movement.</param>
    private void MoveToNextCheckpoint(CheckpointExplorationPath path)
    {
        // This subscribes for a single reach; the handler unsubscribes itself.
        chipMovement.CheckpointReached += ChipMovement_CheckpointReached;
        chipMovement.Start(path);
    }

    /// <summary>
    /// Explores the next checkpoint node.
    /// </summary>
    /// <param name="nextNode">The next node.</param>
    private void ExploreNextCheckpoint(int nextNode)
    {
        StartNodeExploration(nextNode);
        // This subscribes just before exploring; the handler unsubscribes, so each step is handled
        // once.
        explorer.NodeExplored += Explorer_NodeExplored;
        explorer.ExploreNextRouteNode();
    }

    /// <summary>
    /// Determines whether we can move.
    /// </summary>
    /// <param name="lastExplorationResult">The last exploration result.</param>
    /// <returns>
    /// <c>true</c> if we can move onto the next node to explore; otherwise, <c>false</c>.
    /// </returns>
    private bool CanMove(ExplorationData lastExplorationResult)
    {
        // The chip moves only when the node was explored; otherwise the result is visualized in
        // place.
        return lastExplorationResult.IsNodeExplored;
    }

    /// <summary>
    /// Determines whether we can start the next checkpoint exploration.
    /// </summary>
    /// <param name="consequence">Last exploration consequence.</param>
    /// <returns><c>true</c> if we can start next checkpoint exploration; otherwise, <c>false</c>.</returns>
    private bool CanStartCheckpointExploration(NodeExplorationConsequence consequence)
    {
        return consequence.Summary == NodeExplorationConsequenceSummary.CanExploreNextNode;
    }

    /// <summary>
    /// Visualizes the checkpoint's steps.
    /// </summary>
    private void VisualizeCheckpointExploration(ExplorationData explorationData, CheckpointExplorationPath path)
    {
        // The HUD is hidden and input disabled before visualization starts; node-finished fires
        // here.
        FinishCurrentCheckpointExploration();
        visualization.Visualized += Visualization_CheckpointExplorationVisualized;
        visualization.StartVisualization(explorationData, chipMovement, path);
    }

    /// <summary>
    /// Handles the ReachedCheckpoint event of the playerChip control.
    /// </summary>
    private void ChipMovement_CheckpointReached()
    {
        chipMovement.CheckpointReached -= ChipMovement_CheckpointReached;
        // previousNode is set only in StartCheckpointExploration, so this path begins at the node
        // where this run started.
        CheckpointExplorationPath path = new CheckpointExplorationPath(previousNode, explorer.MissionState.CurrentNode);
        VisualizeCheckpointExploration(lastExplorationResult, path);
    }

    /// <summary>
    /// Handles the NodeExplored event of the missionExplorer control.
    /// </summary>
    private void Explorer_NodeExplored(ExplorationEventArgs e)
    {
        explorer.NodeExplored -= Explorer_NodeExplored;
        lastNodeExplorationConsequence = e.Consequence;
        lastExplorationResult = e.ExplorationData;
        // The path is built before deciding, so a blocked step visualizes with the same from and
        // to nodes.
        CheckpointExplorationPath path = new CheckpointExplorationPath(previousNode, explorer.MissionState.CurrentNode);

        if (CanMove(lastExplorationResult))
        {
            MoveToNextCheckpoint(path);
        }
        else
        {
            VisualizeCheckpointExploration(lastExplorationResult, path);
        }
    }

    /// <summary>
    /// Handles the Visualized event of the checkpointExplorationVisualization control.
    /// </summary>
    private void Visualization_CheckpointExplorationVisualized()
    {
        visualization.Visualized -= Visualization_CheckpointExplorationVisualized;
        // Continuing only after the visualization ends keeps checkpoints strictly one after
        // another.
        ContinueExploration();
    }

    /// <summary>
    /// Raises the ExplorationAborted event.
    /// </summary>
    /// <param name="e">The <see cref="ExplorationAbortedEventArgs"/> instance containing the event data.</param>
    private void OnExplorationAborted(ExplorationAbortedEventArgs e)
    {
        if (ExplorationAborted != null)
        {
            ExplorationAborted(e);
        }
    }

    /// <summary>
    /// Raises the Finished event.
    /// </summary>
    /// <param name="e">The <see cref="ExplorationFinishedEventArgs"/> instance containing the event data.</param>
    private void OnFinished(ExplorationFinishedEventArgs e)
    {
        if (Finished != null)
        {
            Finished(e);
        }
    }

    /// <summary>
    /// Raises the NodeExplorationFinished event.
    /// </summary>
    private void OnNodeExplorationFinished(NodeExplorationFinishedEventArgs e)
    {
        if (NodeExplorationFinished != null)
        {
            NodeExplorationFinished(e);
        }
    }

    /// <summary>
    /// Raises the NodeExplorationStarted event.
    /// </summary>
    private void OnNodeExplorationStarted(NodeExplorationStartedEventArgs e)
    {
        if (NodeExplorationStarted != null)
        {
            NodeExplorationStarted(e);
        }
    }
}
