/*
 * Shows an integer resource amount in a label and, when asked, animates a change with a glow
 * pulse, a few icon scale pulses and a counter that steps from the old number to the new one. The
 * label text is the current value: GetResourceAmount parses it and SetValue compares against it.
 * newResourceAmount remembers the latest target, so disabling mid-animation, which stops all
 * coroutines, can still write the final number. Each SetValue call with a changed value stops
 * running coroutines before starting new ones.
 */
using Dranera.Troopers.Common;
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Provides the UI logic for resource amount indication.
/// </summary>
public sealed class ResourceIndicator : MonoBehaviour
{
    /// <summary>
    /// Deltas up to SMALL_DELTA_TIME_BORDER step by one every SMALL_DELTA_TIME seconds; up to
    /// BIG_DELTA_TIME_BORDER the steps share BIG_DELTA_TIME; larger deltas use MAX_ANIMATION_STEP
    /// steps over that same time.
    /// </summary>
    private const float SMALL_DELTA_TIME = 0.3f;
    private const int SMALL_DELTA_TIME_BORDER = 3;
    private const float BIG_DELTA_TIME = 0.7f;
    private const int BIG_DELTA_TIME_BORDER = 10;
    private const int MAX_ANIMATION_STEP = 10;
    private const float TIMEOUT_DURATION = 0.02f;
    /// <summary>
    /// Displays current amount of resource.
    /// </summary>
    [SerializeField]
    private UILabel resourceAmountLabel;
    /// <summary>
    /// Stores glow fx of the indicator.
    /// </summary>
    [SerializeField]
    private UISprite resourceGlow;
    /// <summary>
    /// Stores resource icon, which scaling imitates rising price of resource.
    /// </summary>
    [SerializeField]
    private Transform icon;
    /// <summary>
    /// Coefficient of resource icon rescaling depending on the resource amount in update operation.
    /// </summary>
    [SerializeField]
    private float rescaleModifier;
    /// <summary>
    /// Count of resource icon rescaling.
    /// </summary>
    [SerializeField]
    private int rescaleCount;
    private Color glowSpriteColor;
    private Vector3 iconOriginalScale;
    private int newResourceAmount;
    #region Unity events

    private void Awake()
    {
        // Glow color and icon scale are captured once so every effect starts from these originals
        // rather than from a mid-animation state.
        glowSpriteColor = resourceGlow.color;
        iconOriginalScale = icon.localScale;
    }

    private void OnEnable()
    {
        resourceGlow.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        StopAllCoroutines();
        // Stopped coroutines may have left an intermediate count in the label; this writes the
        // pending target.
        if (GetResourceAmount() != newResourceAmount)
        {
            resourceAmountLabel.text = newResourceAmount.ToString(CultureInfo.InvariantCulture);
        }
    }
    #endregion

    private int GetResourceAmount()
    {
        // An empty label counts as 0; Convert.ToInt32 parses with the current culture and throws
        // on non-numeric text.
        return string.IsNullOrEmpty(resourceAmountLabel.text) ? 0 : Convert.ToInt32(resourceAmountLabel.text);
    }

    /// <summary>
    /// Sets the target value of the resource amount.
    /// </summary>
    /// <param name="value">Value of the resource amount.</param>
    /// <param name="playFx">Specifies whether to play FX during the value change.</param>
    public void SetValue(int value, bool playFx = false)
    {
        int oldValue = GetResourceAmount();
        if (value == oldValue)
        {
            return;
        }
        newResourceAmount = value;
        StopAllCoroutines();
        // Coroutines cannot start on an inactive object, so an inactive indicator only sets the
        // text.
        if (playFx && gameObject.activeInHierarchy)
        {
            StartCoroutine(PlayGlowFx(0.6f));
            StartCoroutine(PlayScaleFx());
            AnimateLabelAmount(value, oldValue);
        }
        else
        {
            resourceAmountLabel.text = value.ToString(CultureInfo.InvariantCulture);
        }
    }

    private void AnimateLabelAmount(int value, int oldValue)
    {
        int sign = value > oldValue ? 1 : -1;
        int delta = Mathf.Abs(value - oldValue);
        int stepOffset;
        float deltaTime;
        if (delta <= SMALL_DELTA_TIME_BORDER)
        {
            stepOffset = 1;
            deltaTime = SMALL_DELTA_TIME;
        }
        else if (delta <= BIG_DELTA_TIME_BORDER)
        {
            stepOffset = 1;
            // Delta 5 gives five steps of 0.14 s each, 0.7 s in all.
            deltaTime = BIG_DELTA_TIME / delta;
        }
        else
        {
            // Integer division: delta 25 gives steps of 2 every 0.07 s, with the exact target
            // written after the loop.
            stepOffset = delta / MAX_ANIMATION_STEP;
            deltaTime = BIG_DELTA_TIME / MAX_ANIMATION_STEP;
        }
        StartCoroutine(AnimateLabel(sign, stepOffset, deltaTime, oldValue, value));
    }

    private IEnumerator PlayGlowFx(float duration)
    {
        float timePassed = 0f;
        // This factor maps the duration onto one 2π span, over which the sine helper completes
        // three pulses.
        float functionArgumentFactor = Mathf.PI * 2 / duration;
        resourceGlow.gameObject.SetActive(true);
        while (timePassed < duration)
        {
            timePassed += Time.deltaTime;
            float functionArgument = timePassed * functionArgumentFactor;
            float alpha = SineThreeWavesNormolized(functionArgument);
            resourceGlow.color = new Color(glowSpriteColor.r, glowSpriteColor.g, glowSpriteColor.b, alpha);
            yield return null;
        }
        // The glow stays active at its last alpha for a further 0.6 s before it is hidden.
        yield return new WaitForSeconds(0.6f);
        resourceGlow.gameObject.SetActive(false);
    }

    private IEnumerator AnimateLabel(int sign, int stepOffset, float deltaTime, int oldValue, int targetValue)
    {
        int newValue = oldValue;
        while (newValue * sign < targetValue * sign)
        {
            newValue += stepOffset * sign;
            // The displayed count never goes below zero during a decrease.
            if (newValue < 0)
            {
                newValue = 0;
            }
            resourceAmountLabel.text = newValue.ToString(CultureInfo.InvariantCulture);
            // With deltaTime 0.07 and a 0.016 s frame, the wait is 0.054 s.
            float realDeltaTime = deltaTime - Time.deltaTime;
            yield return new WaitForSeconds(realDeltaTime);
        }
        resourceAmountLabel.text = targetValue.ToString(CultureInfo.InvariantCulture);
    }

    private IEnumerator PlayScaleFx()
    {
        // Resetting first means a pulse interrupted by a new SetValue does not leave the enlarged
        // scale as the new base.
        icon.localScale = iconOriginalScale;
        Vector3 cachedScale = icon.localScale;
        // Each of the rescaleCount cycles grows the icon by rescaleModifier over 0.08 s, holds for
        // TIMEOUT_DURATION, then shrinks back; modifier 1.2 takes scale 1 to 1.2.
        Vector3 animScale = cachedScale * rescaleModifier;
        float duration = 0.08f;
        for (int i = 0; i < rescaleCount; i++)
        {
            float startTime = Time.time;
            while (Time.time <= startTime + duration)
            {
                float t = (Time.time - startTime) / duration;
                float scaleX = Mathf.SmoothStep(cachedScale.x, animScale.x, t);
                float scaleY = Mathf.SmoothStep(cachedScale.y, animScale.y, t);
                float scaleZ = Mathf.SmoothStep(cachedScale.z, animScale.z, t);
                icon.localScale = new Vector3(scaleX, scaleY, scaleZ);
                yield return null;
            }
            icon.localScale = animScale;
            yield return new WaitForSeconds(TIMEOUT_DURATION);

            startTime = Time.time;
            while (Time.time <= startTime + duration)
            {
                float t = (Time.time - startTime) / duration;
                float scaleX = Mathf.SmoothStep(animScale.x, cachedScale.x, t);
                float scaleY = Mathf.SmoothStep(animScale.y, cachedScale.y, t);
                float scaleZ = Mathf.SmoothStep(animScale.z, cachedScale.z, t);
                icon.localScale = new Vector3(scaleX, scaleY, scaleZ);
                yield return null;
            }
            icon.localScale = cachedScale;
            yield return new WaitForSeconds(TIMEOUT_DURATION);
        }
        yield return null;
    }

    private float SineThreeWavesNormolized(float x)
    {
        // Over 0 to 2π this gives three pulses between 0 and 1, starting and ending at 0 because
        // of the π/6 shift.
        return 0.5f * (Mathf.Sin(3 * (x - Mathf.PI / 6)) + 1);
    }
}
