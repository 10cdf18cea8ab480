/*
 * Switches Application.targetFrameRate between highFps and lowFps on each physics step. A touch,
 * or a current location that is a BattleLocation, holds the high rate and refreshes
 * lastInteractionTime. The low rate returns only after keepUpTime seconds pass with neither.
 * lastFramerate caches the last value set, so the frame rate is assigned only when it changes.
 */
using UnityEngine;

public class DynamicFpsController : PersistentGenericSingleton<DynamicFpsController>
{
    [SerializeField]
    private int highFps = 60;

    [SerializeField]
    private int lowFps = 20;

    [SerializeField]
    private int keepUpTime = 5;
    
    private int lastFramerate;
    private float lastInteractionTime;

    private Location CurrentLocation 
    {
        get 
        {
            return GameContext.Game == null 
                    ? null 
                    : GameContext.Game.CurrentLocation;
        }
    }

    private void FixedUpdate()
    {
        if (!ScriptableSingleton<FeatureConfiguration>.Instance.IsDynamicFpsSupported)
        {
            return;
        }

        if (Input.touchCount > 0 || CurrentLocation is BattleLocation)
        {
            if (lastFramerate != highFps)
            {
                lastFramerate = highFps;
                Application.targetFrameRate = highFps;
            }

            lastInteractionTime = Time.time;
        }
        else if (lastFramerate != lowFps && Time.time - lastInteractionTime > keepUpTime)
        {
            lastFramerate = lowFps;
            Application.targetFrameRate = lowFps;
        }
    }
}
