/*
 * Holds one effect-setting entry per reward component and answers lookups by component. It is
 * built either from a ready list or from a PlayerReward, in which case every component gets the
 * same start position, normalized duration and hint flag.
 */
using Dranera.Troopers.Common;
using UnityEngine;
using System.Collections.Generic;

public sealed class RewardCollectVisualizationSettings {
    #region Fields

    readonly List<RewardComponentFxVisualizationSettings> visualizationSettings;

    #endregion Fields
    
    #region Constructors

    /// <summary>
    /// Stores the given list itself rather than a copy.
    /// </summary>
    public RewardCollectVisualizationSettings(List<RewardComponentFxVisualizationSettings> visualizationSettings) {
        this.visualizationSettings = visualizationSettings;
    }

    public RewardCollectVisualizationSettings(PlayerReward reward, Vector3 fxStartPositionGlobal, float fxNormDuration = 1, bool showHint = false) {
        var rewardComponents = reward.GetComponents();
        // The capacity matches the component count, with one entry for each component.
        visualizationSettings = new List<RewardComponentFxVisualizationSettings>(rewardComponents.Count);
        foreach (var rewardComponent in rewardComponents) {
            var rewardComponentVisualizationSettings = new RewardComponentFxVisualizationSettings(fxStartPositionGlobal, rewardComponent, fxNormDuration, showHint);
            visualizationSettings.Add(rewardComponentVisualizationSettings);
        }
    }

    #endregion Constructors

    #region Public Methods

    public bool HasVisualizationSettings(VisualizableRewardComponent rewardComponent) {
        for (int i = 0; i < visualizationSettings.Count; ++i) {
            var rewardComponentVisualizationSettings = visualizationSettings[i];
            if (rewardComponentVisualizationSettings.RewardComponent == rewardComponent)
                return true;
        }
        return false;
    }

    /// <summary>
    /// For each requested component, appends every matching entry in stored order and skips
    /// components that have none. For example, stored [A, B, A2], where A2 also belongs to A, with
    /// a request of [A, C] yields [A, A2]. A component listed twice in the request is added twice.
    /// </summary>
    public IList<RewardComponentFxVisualizationSettings> GetVisualizationSettings(VisualizableRewardComponent[] rewardComponents) {
        var result = new List<RewardComponentFxVisualizationSettings>(rewardComponents.Length);
        for (int i = 0; i < rewardComponents.Length; ++i) {
            var rewardComponent = rewardComponents[i];
            if (HasVisualizationSettings(rewardComponent)) {
                var rewardComponentVisualizationSettinsg = visualizationSettings.FindAll(rewardComponentVisualizationSettings => rewardComponentVisualizationSettings.RewardComponent == rewardComponent);
                result.AddRange(rewardComponentVisualizationSettinsg);
            }
        }
        return result;
    }

    public RewardComponentFxVisualizationSettings GetVisualizationSettings(VisualizableRewardComponent rewardComponent) {
        // Returns the first matching entry, or null when none matches.
        return visualizationSettings.Find(settings => settings.RewardComponent == rewardComponent);
    }
    #endregion Public Methods
}
