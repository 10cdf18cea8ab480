/*
 * Immutable per-soldier effect settings holding the soldier, the world-space start position and a
 * normalized duration that defaults to 1. All are set once in the constructor and read through
 * private-set properties.
 */
using Dranera.Troopers.Common;
using UnityEngine;

public sealed class SoldierAvatarFxVisualizationSettings {
    #region Constructors

    public SoldierAvatarFxVisualizationSettings(SoldierSignature soldierSignature, Vector3 fxStartPositionGlobal, float fxNormalizedDuration = 1.0f) {
        SoldierSignature = soldierSignature;
        FxNormalizedDuration = fxNormalizedDuration;
        FxStartPositionGlobal = fxStartPositionGlobal;
    }

    #endregion Constructors

    #region Properties

    public SoldierSignature SoldierSignature {
        get;
        private set;
    }

    public Vector3 FxStartPositionGlobal {
        get;
        private set;
    }

    public float FxNormalizedDuration {
        get;
        private set;
    }

    #endregion Properties
}
