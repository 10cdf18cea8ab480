/*
 * Chooses and runs the checkpoint visualization that fits an exploration result, and passes its
 * completion on as Visualized. StartVisualization detaches any previous one, then builds a battle,
 * reward or empty visualization, subscribes to it and starts it. When it reports done, the
 * reference is cleared before Visualized goes out. StopVisualization stops and clears a
 * visualization that is still running.
 */
using System;
using UnityEngine;

public sealed class MissionMapExplorationVisualization : MonoBehaviour
{
    [Tooltip("Object responsible for movement of a player chip.")]
    [SerializeField]
    private MissionMapChip playerChip = null;

    [Tooltip("Object responsible for visualization of collection of the reward on mission map, going to stash.")]
    [SerializeField]
    private StashRewardCollectVisualization stashRewardeCollectVisualization = null;

    /// <summary>
    /// The visualization in progress; null when none has started or after it completed.
    /// </summary>
    private CheckpointExploreVisualization currentVisualization;

    public event Action Visualized;

    public void StartVisualization(ExplorationData explorationResultData, IMissionMapChipMovement chipMovement, CheckpointExplorationPath path)
    {
        // Detaching the previous visualization's handler keeps a late completion from it from
        // raising Visualized here.
        ResetCurrentVisualization();

        currentVisualization = CreateExploreVisualization(explorationResultData, chipMovement, path);
        // Subscribed before Start because an empty visualization completes during Start.
        currentVisualization.Visualized += CurrentVisualization_Visualized;
        currentVisualization.Start();
    }

    public void StopVisualization()
    {
        if (currentVisualization != null)
        {
            currentVisualization.Stop();
            ResetCurrentVisualization();
        }
    }

    private CheckpointExploreVisualization CreateExploreVisualization(ExplorationData explorationResultData, IMissionMapChipMovement chipMovement, CheckpointExplorationPath path)
    {
        // A null result maps to the empty visualization, which completes at once.
        if (explorationResultData == null)
        {
            return new EmptyCheckpointExploreVisualization();
        }

        switch (explorationResultData.ExplorationResult)
        {
            case ExplorationResult.Battle:
                // The cast expects a Battle result to be a BattleExplorationData; any other type
                // throws InvalidCastException.
                return GetBattleCheckpointExploreVisualization((BattleExplorationData)explorationResultData, chipMovement, path);
            case ExplorationResult.Success:
                return GetRewardedCheckpointExploreVisualization((SuccessfulExplorationData)explorationResultData);
            default:
                return new EmptyCheckpointExploreVisualization();
        }
    }

    private CheckpointExploreVisualization GetBattleCheckpointExploreVisualization(BattleExplorationData explorationResultData, IMissionMapChipMovement chipMovement, CheckpointExplorationPath path)
    {
        return new BattleCheckpointExploreVisualization(LazySingleton<CamerasFadeController>.Instance, chipMovement, explorationResultData, path);
    }

    private CheckpointExploreVisualization GetRewardedCheckpointExploreVisualization(SuccessfulExplorationData explorationResultData)
    {
        // Reward effects start from the player chip's transform; the chip movement and path are
        // not used for rewards.
        return new RewardedCheckpointExploreVisualization(new PivotInfo(playerChip.transform, false), LazySingleton<CamerasFadeController>.Instance, stashRewardeCollectVisualization, explorationResultData.MissionRewardsContainer);
    }

    private void ResetCurrentVisualization()
    {
        if (currentVisualization != null)
        {
            currentVisualization.Visualized -= CurrentVisualization_Visualized;
            currentVisualization = null;
        }
    }

    private void CurrentVisualization_Visualized()
    {
        // Clearing first means a Visualized listener that calls StopVisualization does nothing,
        // and one that calls StartVisualization finds nothing to reset.
        ResetCurrentVisualization();
        OnVisualized();
    }

    private void OnVisualized()
    {
        var visualized = Visualized;
        if (visualized != null)
        {
            visualized();
        }
    }
}
