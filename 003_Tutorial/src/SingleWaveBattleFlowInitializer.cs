/*
 * On scene start, when the game's current location is a single-wave battle, clears the overlay
 * fade instantly and hands the scene's environment to that location for setup; for any other
 * location it does nothing.
 */
using UnityEngine;

public class SingleWaveBattleFlowInitializer : MonoBehaviour
{
    [SerializeField]
    private SinglewaveEnvironment singlewaveEnvironment;
    [SerializeField]
    private BattleVisualizer battleVisualizer;

    private SingleWaveBattleLocation Location
    {
        get
        {
            return GameContext.Game.CurrentLocation as SingleWaveBattleLocation;
        }
    }

    private void Start()
    {
        if (this.Location != null)
        {
            LazySingleton<CamerasFadeController>.Instance.FadeInOverlay(0f);
            this.Location.Initialize(this.singlewaveEnvironment);
        }
    }
}
