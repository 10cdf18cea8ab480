/*
 * Hides a trail by default and lets animation events switch it on and off by setting the trail
 * time to its configured value or zero.
 */
using JetBrains.Annotations;
using UnityEngine;

[UsedImplicitly]
public class AnimationEventListener : MonoBehaviour
{
    [SerializeField]
    private TrailRenderer trailRenderer;

    private float oldTrailTime;

    private void Awake()
    {
        // Captured before Start zeroes it, so ToggleTrail(1) can restore the inspector value.
        oldTrailTime = trailRenderer.time;
    }

    private void Start()
    {
        trailRenderer.time = 0f;
    }

    public void ToggleTrail(int state)
    {
        // Called from animation.
        if (trailRenderer)
        {
            trailRenderer.time = state == 1 ? oldTrailTime : 0;
        }
    }
}
