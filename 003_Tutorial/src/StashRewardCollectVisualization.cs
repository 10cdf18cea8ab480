/*
 * Plays collect effects for a reward that goes to the stash. Cash and gold each get a resource
 * fly-out when the reward has that component, with showHint false. Every inventory item stack then
 * gets an item effect. Each effect uses the start position and normalized duration the settings
 * hold for its component.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common;
using UnityEngine;

/// <summary>
/// Plays flying-resource and item effects for a reward that goes to the stash, with no amount
/// hint.
/// </summary>
public sealed class StashRewardCollectVisualization : MonoBehaviour
{
    [SerializeField]
    private InventoryItemCollectFxSystem invetoryItemCollectFxSystem;

    [SerializeField]
    private ResourcesCollectFxSystem resourceCollectFxSystem;

    public void VisualizeCollect(PlayerReward reward, RewardCollectVisualizationSettings visualizationSettings)
    {
        VisualizeResourcesCollect(reward, visualizationSettings);

        // Item settings are fetched even when there are no item stacks; an empty sequence then
        // plays nothing.
        VisualizeInventoryItemsCollect(reward.InventoryItems, visualizationSettings.GetVisualizationSettings(VisualizableRewardComponent.InventoryItems));
    }

    private void VisualizeResourcesCollect(PlayerReward reward, RewardCollectVisualizationSettings visualizationSettings)
    {
        if (reward.HasComponent(VisualizableRewardComponent.Cash))
        {
            // The whole cash amount goes to a single resource effect.
            VisualizeResourceCollect(reward.Cash, visualizationSettings.GetVisualizationSettings(VisualizableRewardComponent.Cash));
        }

        if (reward.HasComponent(VisualizableRewardComponent.Gold))
        {
            VisualizeResourceCollect(reward.Gold, visualizationSettings.GetVisualizationSettings(VisualizableRewardComponent.Gold));
        }
    }

    private void VisualizeInventoryItemsCollect(IEnumerable<InventoryItemIdentityStack> itemIdentityStacks, RewardComponentFxVisualizationSettings visualizationSettings)
    {
        foreach (var identityStack in itemIdentityStacks)
        {
            // One effect per stack, not per unit, after converting the identity stack to the
            // inventory stack the effect system takes.
            var itemStack = InventoryUtils.ToInventoryItemStack(identityStack);
            invetoryItemCollectFxSystem.PlayFx(visualizationSettings.FxStartPositionGlobal, itemStack, visualizationSettings.FxNormalizedDuration);
        }
    }

    private void VisualizeResourceCollect(int resourceValue, RewardComponentFxVisualizationSettings visualizationSettings)
    {
        // Maps the settings' component, Cash or Gold, to the top-panel resource type the effect
        // system expects.
        var resource = ShopUtils.ToTopPanelResourceType(visualizationSettings.RewardComponent);
        resourceCollectFxSystem.PlayFx(visualizationSettings.FxStartPositionGlobal, resource, resourceValue, visualizationSettings.FxNormalizedDuration, showHint: false);
    }
}
