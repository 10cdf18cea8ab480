/*
 * A scene-wide singleton access point that passes soldier avatar settings straight to the
 * serialized effect system and keeps no state of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class CommonSoldierAvatarsCollectVisualization : Singleton<CommonSoldierAvatarsCollectVisualization> {
    #region Inspector

    [SerializeField] private SoldierAvatarsCollectFxSystem fxSystem;

    #endregion Inspector
    
    #region Public Methods

    public void Visualize(IEnumerable<SoldierAvatarFxVisualizationSettings> fxVisualizationSettings) {
        fxSystem.PlayFx(fxVisualizationSettings);
    }    

    #endregion Public Methods
}
