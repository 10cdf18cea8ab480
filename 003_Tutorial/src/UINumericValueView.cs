/*
 * Shows an integer through an animated value effect, either instantly or by playing the effect
 * from the previous value to the new one. previousValue holds the last value shown and starts at
 * zero.
 */
using UnityEngine;

public sealed class UINumericValueView : MonoBehaviour
{
    private const string DEFAULT_VALUE_FORMAT = "{0}";

    [Tooltip("Object manging all FXs playback.")]
    [SerializeField]
    private UIEffectsPlayback effectsPlayback;

    [Tooltip("Object showing the value with animation.")]
    [SerializeField]
    private UIAnimatedValueFx animatedValueFx;

    private int previousValue;
    private float defaultFxDuration;

    private bool isInitialized;

    /// <summary>
    /// The playback duration is captured on first read and reused, so scaling by normFxDuration
    /// always starts from the original length. A 0.5 s original with a factor of 2 plays for 1 s,
    /// and a later factor of 1 returns it to 0.5 s.
    /// </summary>
    private float DefaultFxDuration
    {
        get
        {
            if (!isInitialized)
            {
                defaultFxDuration = effectsPlayback.PlaybackDuration;
                isInitialized = true;
            }

            return defaultFxDuration;
        }
    }

    public void SetValue(int value)
    {
        SetValue(value, DEFAULT_VALUE_FORMAT);
    }

    public void SetValue(int value, string formatString)
    {
        effectsPlayback.Stop();

        animatedValueFx.SetValue(value, formatString);

        previousValue = value;
    }

    public void SetValueAnimated(int value, float normFxDuration = 1f)
    {
        SetValueAnimated(value, DEFAULT_VALUE_FORMAT, normFxDuration);
    }

    public void SetValueAnimated(int value, string formatString, float normFxDuration = 1f)
    {
        // An unchanged value skips the animation and is set directly.
        if (previousValue == value)
        {
            SetValue(value, formatString);
        }
        else
        {
            animatedValueFx.Setup(previousValue, value, formatString);
            effectsPlayback.PlaybackDuration = DefaultFxDuration * normFxDuration;
            effectsPlayback.Play();
        }

        previousValue = value;
    }
}
