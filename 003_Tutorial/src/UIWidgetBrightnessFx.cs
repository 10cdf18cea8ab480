/*
 * Washes a widget toward white by draining saturation and raising brightness, while keeping the
 * hue and alpha of the saved color.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public sealed class UIWidgetBrightnessFx : UIEffect
{
    [Tooltip("Multiplier from 0 to 1. If set to 1 widget will be white with maximum brightness value.")]
    [SerializeField, Range(0.001f, 1f)]
    private float brightnessFactor = 1f;

    private Color initialColor = Color.white;
    private HSBColor initialHsbColor;
    private UIWidget widget;

    private UIWidget Widget
    {
        get
        {
            if (widget == null)
            {
                widget = GetComponent<UIWidget>();
            }

            return widget;
        }
    }

    public override void SaveInitialState()
    {
        // SaveInitialState must run before SetCurveValue, because SetCurveValue builds every color
        // from initialHsbColor.
        initialColor = Widget.color;
        initialHsbColor = HSBColor.FromColor(initialColor);
    }

    public override void ResetToInitialState()
    {
        Widget.color = initialColor;
    }

    protected override void SetCurveValue(float normalizedCurveValue)
    {
        // Saturation reaches 0 at a value of 1, but brightness moves only brightnessFactor of the
        // way to 1. For example, with factor 0.5 and initial brightness 0.4, a value of 1 gives
        // 0.7.
        float s = Mathf.Lerp(initialHsbColor.s, 0f, normalizedCurveValue);
        float b = Mathf.Lerp(initialHsbColor.b, 1f, normalizedCurveValue * brightnessFactor);
        Widget.color = HSBColor.ToColor(new HSBColor(initialHsbColor.h, s, b, initialColor.a));
    }
}
