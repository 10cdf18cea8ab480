/*
 * Builds an ordered array of actions for a reward: a resource fx action for Cash, Gold and
 * GloryPoints, an inventory fx action and, for an applicable reward, a delayed action that applies
 * the reward. The array is handed to ExecutingAction.ExecuteSequence. A component with no
 * visualization settings gets ExecutingAction.Empty, so the arrays always keep the same shape. The
 * fx themselves are delegated to the resource and inventory visualization singletons.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common;
using Dranera.Unity;
using UnityEngine;

/// <summary>
/// Class responsible for visualization of collect of given reward.
/// Visualization contains action of playing various fx for the particular 
/// components of the reward. After this actions, the underlying reward contents
/// are applies for the player.
/// </summary>
public sealed class CommonRewardCollectVisualization : LazyPersistentSingleton<CommonRewardCollectVisualization>
{
    /// <summary>
    /// Only plays the fx; the reward itself is not applied here.
    /// </summary>
    public void VisualizeCollect(PlayerReward reward, RewardCollectVisualizationSettings visualizationSettings)
    {
        AssertUtils.NotNull(reward, "reward");
        AssertUtils.NotNull(visualizationSettings, "visualizationSettings");

        var visualizationActions = new[]
        {
            GetResourcesCollectAction(reward, visualizationSettings),
            GetInventoryItemsCollectAction(reward, visualizationSettings),
        };

        ExecutingAction.ExecuteSequence(visualizationActions);
    }

    /// <summary>
    /// Plays the same fx as the PlayerReward overload, using reward.Value, and puts the apply step
    /// last so that it follows both fx actions in the sequence.
    /// </summary>
    public void VisualizeCollect(ApplicableReward reward, RewardCollectVisualizationSettings visualizationSettings)
    {
        AssertUtils.NotNull(reward, "reward");
        AssertUtils.NotNull(visualizationSettings, "visualizationSettings");

        var visualizationActions = new[]
        {
            GetResourcesCollectAction(reward.Value, visualizationSettings),
            GetInventoryItemsCollectAction(reward.Value, visualizationSettings),
            GetRewardContentsApplyAction(reward, visualizationSettings),
        };

        ExecutingAction.ExecuteSequence(visualizationActions);
    }

    private ExecutingAction GetResourcesCollectAction(PlayerReward reward, RewardCollectVisualizationSettings visualizationSettings)
    {
        // These three are exactly the components that GetResourceRewardValue accepts; adding
        // another one here would make that method throw.
        var resourceRewardComponentTypes = new[] { VisualizableRewardComponent.Cash, VisualizableRewardComponent.Gold,
                VisualizableRewardComponent.GloryPoints };

        var resourceRewardVisualizationSettings = visualizationSettings.GetVisualizationSettings(resourceRewardComponentTypes);
        if (resourceRewardVisualizationSettings.Count > 0)
        {
            // The lambda captures the reward and the filtered settings, so the visualization is
            // deferred until the action is executed instead of running here.
            System.Action resourcesCollectVisualization = () =>
            {
                VisualizeResourcesCollect(reward, resourceRewardVisualizationSettings);
            };

            return new FunctionalityAction(resourcesCollectVisualization);
        }
        else
        {
            // An empty list means no resource entries are configured, so a placeholder is returned
            // instead of an action.
            return ExecutingAction.Empty;
        }
    }

    private ExecutingAction GetInventoryItemsCollectAction(PlayerReward reward, RewardCollectVisualizationSettings visualizationSettings)
    {
        // Inventory items use a single settings object, unlike the resource list.
        if (visualizationSettings.HasVisualizationSettings(VisualizableRewardComponent.InventoryItems))
        {
            var inventoryRewardVisualizationSettings = visualizationSettings.GetVisualizationSettings(VisualizableRewardComponent.InventoryItems);
            System.Action inventoryCollectVisualization = () =>
            {
                VisualizeInventoryItemsCollect(reward, inventoryRewardVisualizationSettings);
            };

            return new FunctionalityAction(inventoryCollectVisualization);
        }
        else
        {
            return ExecutingAction.Empty;
        }
    }
    
    private void VisualizeInventoryItemsCollect(PlayerReward reward, RewardComponentFxVisualizationSettings visualizationSettings)
    {
        CommonInventoryItemsCollectVisualization.Instance.VisualizeCollect(reward, visualizationSettings);
    }

    private void VisualizeResourcesCollect(PlayerReward reward, IList<RewardComponentFxVisualizationSettings> visualizationSettings)
    {
        CommonResourcesRewardCollectVisualization.Instance.VisualizeCollect(reward, visualizationSettings);
    }

    private ExecutingAction GetRewardContentsApplyAction(ApplicableReward reward, RewardCollectVisualizationSettings visualizationSettings)
    {
        // The delay is a fixed 0.4 s placed before reward.Apply in the sequence, whatever fx
        // durations are configured.
        float applyDelay = GetRewardContentsApplyDelay(reward.Value, visualizationSettings);
        ExecutingAction[] actions = {
            new WaitForSecondsAction(applyDelay),
            new FunctionalityAction(reward.Apply),
        };
        return ExecutingAction.CreateSequence(actions);
    }

    private float GetRewardContentsApplyDelay(PlayerReward reward, RewardCollectVisualizationSettings visualizationSettings)
    {
        return 0.4f;
    }
}
