/*
 * Shows a muzzle flash for a shot. PlayShotFX restarts the particle system for the attack type and
 * starts a light blink, which Update drives along the inspector curve for 0.2 seconds and then
 * switches off. The particle systems and the light are optional; any that are missing are skipped.
 */
using UnityEngine;

/// <summary>
/// Provides shot visualization from gun muzzle at the moment of bullet's launch. Particle system and the light showing the explosion.
/// </summary>
public sealed class MuzzleShotFx : MonoBehaviour
{
    private const float BLINK_DURATION = 0.2f;
    private const float MIN_LIGHT_INTENSITY = 0.2f;
    private const float MAX_LIGHT_INTENSITY = 2.0f;

    #region Inspector

    [Tooltip("Particle system visualizing fire coming from the guns' muzzle at the moment of shot.")]
    [SerializeField]
    private ParticleSystem mainParticleSystem = null;

    [Tooltip("Particle system visualizing secondary attack fire coming from the guns' muzzle at the moment of shot.")]
    [SerializeField]
    private ParticleSystem secondaryParticleSystem = null;

    [Tooltip("Light source, which visualizes the blink from gunpowder explosion.")]
    [SerializeField]
    private Light lightBlink = null;

    [Tooltip("Curve defining the rule the blink will be shown.")]
    [SerializeField]
    private AnimationCurve blinkingCurve = null;

    #endregion

    private bool isBlinking;
    private float blinkingTimePassed;

    #region Unity messages

    private void Awake()
    {
        // The light stays off until a shot starts a blink.
        if (lightBlink)
            lightBlink.enabled = false;
    }

    private void Update()
    {
        // lightBlink has no null check here because isBlinking is only set when the light exists.
        if (isBlinking)
        {
            blinkingTimePassed += Time.deltaTime;
            // The curve is sampled at elapsed/0.2, which runs from 0 to 1, and its value is mapped
            // to the range 0.2 to 2.0; at 0.1 seconds with a curve value of 0.5, the intensity is
            // 0.2 + 1.8 × 0.5 = 1.1.
            if (blinkingTimePassed < BLINK_DURATION)
                lightBlink.intensity = Mathf.Lerp(MIN_LIGHT_INTENSITY, MAX_LIGHT_INTENSITY, blinkingCurve.Evaluate(blinkingTimePassed / BLINK_DURATION));
            else
            {
                lightBlink.enabled = false;
                isBlinking = false;
            }
        }
    }

    #endregion

    public void PlayShotFX(WeaponAttackType attackType)
    {
        ShowFX(attackType);
        PlayLightBlink();
    }

    private void ShowFX(WeaponAttackType attackType)
    {
        if (attackType == WeaponAttackType.Primary)
        {
            if (mainParticleSystem != null)
                PlayFX(mainParticleSystem);
        }
        else
        {
            if (secondaryParticleSystem != null)
                PlayFX(secondaryParticleSystem);
        }
    }

    private void PlayFX(ParticleSystem particleSystem)
    {
        // Toggling the object and stopping before playing restarts the effect from the beginning,
        // even if the previous shot's particles are still running.
        particleSystem.gameObject.SetActive(false);
        particleSystem.gameObject.SetActive(true);
        particleSystem.Stop(true);
        particleSystem.Play(true);
    }

    private void PlayLightBlink()
    {
        if (lightBlink)
        {
            lightBlink.enabled = true;
            isBlinking = true;
            // Resetting the timer means a new shot during a blink restarts the fade rather than
            // extending it.
            blinkingTimePassed = 0.0f;
        }
    }
}
