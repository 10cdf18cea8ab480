/*
 * An immutable bundle describing how one reward component's collect effect is shown: where it
 * starts in world space, its normalized duration (default 1) and whether to show a hint. All
 * values are fixed at construction.
 */
using UnityEngine;

public sealed class RewardComponentFxVisualizationSettings {
    #region Constructors

    public RewardComponentFxVisualizationSettings(Vector3 fxStartPositionGlobal, VisualizableRewardComponent rewardComponent, float fxNormalizedDuration = 1.0f, bool showHint = false) {
        FxNormalizedDuration = fxNormalizedDuration;
        RewardComponent = rewardComponent;
        FxStartPositionGlobal = fxStartPositionGlobal;
        ShowHint = showHint;
    }

    #endregion Constructors

    #region Properties

    public float FxNormalizedDuration {
        get;
        private set;
    }

    public VisualizableRewardComponent RewardComponent {
        get;
        private set;
    }

    public Vector3 FxStartPositionGlobal {
        get;
        private set;
    }

    public bool ShowHint {
        get;
        private set;
    }

    #endregion Properties
}
