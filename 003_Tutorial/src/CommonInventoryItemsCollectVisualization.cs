/*
 * Plays one collect effect for each inventory item stack in a reward, all from the same start
 * position and normalized duration taken from the settings.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common;
using UnityEngine;

public sealed class CommonInventoryItemsCollectVisualization : Singleton<CommonInventoryItemsCollectVisualization>
{
    [SerializeField]
    private InventoryItemCollectFxSystem invetoryItemCollectFxSystem;

    public void VisualizeCollect(PlayerReward reward, RewardComponentFxVisualizationSettings visualizationSettings)
    {
        VisualizeInventoryItemsCollect(reward.InventoryItems, visualizationSettings);
    }

    public float GetAproximateVisualizationDuration(PlayerReward reward, RewardComponentFxVisualizationSettings visualizationSettings)
    {
        // A fixed one-second estimate; neither argument affects it.
        return 1f;
    }

    private void VisualizeInventoryItemsCollect(IEnumerable<InventoryItemIdentityStack> itemStacks, RewardComponentFxVisualizationSettings visualizationSettings)
    {
        foreach (InventoryItemIdentityStack itemStack in itemStacks)
        {
            // PlayFx is given the converted inventory stack, not the identity stack.
            var inventoryItemStack = InventoryUtils.ToInventoryItemStack(itemStack);
            invetoryItemCollectFxSystem.PlayFx(visualizationSettings.FxStartPositionGlobal, inventoryItemStack, visualizationSettings.FxNormalizedDuration);
        }
    }
}
