/*
 * For each settings entry, maps its reward component to a top-panel resource type and to the
 * reward's amount for it, then plays one resource-collect effect with the entry's start position,
 * normalized duration and hint flag.
 */
using System;
using System.Collections.Generic;
using Dranera.Troopers.Common;
using Dranera.Utils.Unity.Editor;
using UnityEngine;

public sealed class CommonResourcesRewardCollectVisualization : Singleton<CommonResourcesRewardCollectVisualization>
{
    [SerializeField]
    private ResourcesCollectFxSystem resourceCollectFXSystem = null;

    public void VisualizeCollect(PlayerReward reward, IList<RewardComponentFxVisualizationSettings> visualizationSettings)
    {
        // Plays one effect per settings entry, in list order; an entry for a component that has no
        // resource amount makes GetResourceRewardValue throw.
        for (int i = 0; i < visualizationSettings.Count; i++)
        {
            var RewardComponentVisualizationSettings = visualizationSettings[i];
            var resource = ShopUtils.ToTopPanelResourceType(RewardComponentVisualizationSettings.RewardComponent);
            var value = GetResourceRewardValue(reward, RewardComponentVisualizationSettings.RewardComponent);
            resourceCollectFXSystem.PlayFx(
                RewardComponentVisualizationSettings.FxStartPositionGlobal, 
                resource,
                value,
                RewardComponentVisualizationSettings.FxNormalizedDuration, 
                RewardComponentVisualizationSettings.ShowHint);
        }
    }

    public float GetAproximateVisualizationDuration(PlayerReward reward, IList<RewardComponentFxVisualizationSettings> visualizationSettings)
    {
        // A fixed one-second estimate, independent of the reward and the settings.
        return 1f;
    }

    /// <summary>
    /// Only Cash, Gold and GloryPoints have amounts; CommonRewardCollectVisualization filters its
    /// settings to exactly these three before calling here.
    /// </summary>
    private int GetResourceRewardValue(PlayerReward reward, VisualizableRewardComponent rewardComponent)
    {
        switch (rewardComponent)
        {
            case VisualizableRewardComponent.Cash:
                return reward.Cash;
            case VisualizableRewardComponent.Gold:
                return reward.Gold;
            case VisualizableRewardComponent.GloryPoints:
                return reward.GloryPoints;
            default:
                throw new ArgumentException(string.Format("Cannot convert reward component {0} to any resource type.", rewardComponent));
        }
    }
}
