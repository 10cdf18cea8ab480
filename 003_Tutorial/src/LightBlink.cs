using System.Collections;
using UnityEngine;

/// <summary>
/// Every time the object is enabled, drives the light intensity once over blinkDuration, shaped by
/// the curve.
/// </summary>
public sealed class LightBlink : MonoBehaviour
{
    /// <summary>
    /// Light source, which visualizes the blink from explosion.
    /// </summary>
    [Tooltip("Light source, which visualizes the blink from explosion.")]
    [SerializeField]
    private Light lightBlink = null;

    /// <summary>
    /// Curve defining the rule the blink will be shown.
    /// </summary>
    [Tooltip("Curve defining the rule the blink will be shown.")]
    [SerializeField]
    private AnimationCurve blinkingCurve = null;

    /// <summary>
    /// Maximal intensity the light source will have while blinking.
    /// </summary>
    [Tooltip("Maximal intensity the light source will have while blinking.")]
    [SerializeField]
    private float maxLightIntensity = 12f;

    /// <summary>
    /// Duration of the blink.
    /// </summary>
    [Tooltip("Duration of the blink.")]
    [SerializeField]
    private float blinkDuration = 0.5f;

    private Coroutine blinkRroutine;

    private void OnEnable()
    {
        blinkRroutine = StartCoroutine(BlinkCoroutine(blinkDuration));
    }

    private void OnDisable()
    {
        // Disabling mid-blink stops it where it is, leaving the intensity at its last value.
        if (blinkRroutine != null)
        {
            StopCoroutine(blinkRroutine);
            blinkRroutine = null;
        }
    }

    /// <summary>
    /// Blinking progress.
    /// </summary>
    private IEnumerator BlinkCoroutine(float blinkDuration)
    {
        float blinkingTimePassed = 0f;
        // The curve is sampled on the elapsed fraction 0..1; the last sample can overshoot 1 by
        // one frame's time.
        while (blinkingTimePassed < blinkDuration)
        {
            blinkingTimePassed += Time.deltaTime;
            // Curve value 0 gives intensity 0 and 1 gives maxLightIntensity; Lerp clamps outside
            // 0..1. With the default, 0.5 gives 6.
            lightBlink.intensity = Mathf.Lerp(0f, maxLightIntensity, this.blinkingCurve.Evaluate(blinkingTimePassed / blinkDuration));
            yield return null;
        }

        blinkRroutine = null;
    }
}
