using System.Collections;
using UnityEngine;

/// <summary>
/// Visualization of Teleport effect.
/// </summary>
public sealed class TeleportationEffectObject : ParticlesVfx
{
    [SerializeField]
    private ParticleSystem[] additionalParticleSystems;
    [SerializeField]
    private float delay;

    /// <summary>
    /// Shows FX.
    /// </summary>
    /// <param name="targetPosition">Position where fx will be shown.</param>
    public void ShowFx(Vector3 targetPosition)
    {
        // The base effect starts at once; the extra particle systems follow after the delay.
        Play();
        StartCoroutine(StartFXShowingWithDelay(targetPosition));
    }

    private IEnumerator StartFXShowingWithDelay(Vector3 targetPosition)
    {
        // Setting positions and rotation for additional particles to like in base ParticleSystem
        foreach (ParticleSystem ps in additionalParticleSystems)
        {
            // Extra systems are moved to the target before the wait so they are already in place
            // when they start.
            ps.transform.position = targetPosition;
        }

        // Wait delay time since start to match with animated soldier's tattoo spawn timing 
        // where they appear after troopers' hand already starts dematerialization
        yield return new WaitForSeconds(delay);

        foreach (ParticleSystem ps in additionalParticleSystems)
        {
            ps.Play(true); // Play soldier's tattoo
        }

        // Wait until the end of the main FX and Finish the particles effect
        yield return new WaitForSeconds(Duration);
        // Called after delay plus Duration in total, so the effect lasts longer than Duration
        // alone whenever delay is above zero.
        Finish();
    }
}
