/*
 * Plays a value-change effect whose strength and length grow with the size of the change.
 * UpdateValue animates from the stored value to the new one, then stores the new value.
 */
using UnityEngine;

public sealed class UIAnimatedValueControl : MonoBehaviour
{
    private const float MAX_FX_DURATION = 1f;
    private const int MAX_CYCLE_COUNT = 7;

    [SerializeField]
    private UIEffectsPlayback effectsPlayback;

    [SerializeField]
    private UIAnimatedValueFx animatedValueFx;

    [SerializeField]
    private UIWidgetBrightnessFx[] brightnessFx;

    [SerializeField]
    private UIScaleFx scaleFx;

    private int value;

    public string TextMask { get; set; }

    public void UpdateValue(int newValue)
    {
        var abs = Mathf.Abs(newValue - value);
        // The cycle count is the difference capped at 7, and the duration scales with it. Going
        // from 10 to 13 gives 3 cycles and 3/7 of a second, and no change gives zero cycles and
        // zero duration.
        var cycles = Mathf.Min(abs, MAX_CYCLE_COUNT);
        
        animatedValueFx.Setup(value, newValue, TextMask);

        foreach (var fx in brightnessFx)
        {
            fx.CycleCount = cycles;
        }

        scaleFx.CycleCount = cycles;
        effectsPlayback.PlaybackDuration = MAX_FX_DURATION*cycles/MAX_CYCLE_COUNT;
        effectsPlayback.Play();

        value = newValue;
    }
}
