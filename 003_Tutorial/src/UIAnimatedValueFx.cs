/*
 * Counts a UILabel's number from a start value to a target as the UIEffect curve advances,
 * optionally through a format mask. Setup only stores the two values and the mask; the label
 * changes on each curve update, where the value is interpolated, rounded toward the target and
 * formatted. The save and reset hooks leave the label as it is.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public sealed class UIAnimatedValueFx : UIEffect
{
    private UILabel label;
    private string textMask;

    private int initialValue;
    private int newValue;

    private UILabel Label
    {
        get
        {
            if (label == null)
            {
                label = GetComponent<UILabel>();
            }

            return label;
        }
    }

    public void SetValue(int value)
    {
        Label.text = value.ToString();
    }

    /// <summary>
    /// A non-empty mask must be a format string with exactly one parameter. It is kept, so later
    /// curve updates use it too.
    /// </summary>
    public void SetValue(int value, string textMask)
    {
        if (!string.IsNullOrEmpty(textMask))
        {
            AssertUtils.IsValidArg(StringUtils.IsFormatString(textMask), "textMask - format string");
            AssertUtils.IsValidArg(StringUtils.GetFormatParametersCount(textMask) == 1, "formatParamsCount == 1");
        }

        this.textMask = textMask;
        Label.text = GetFormattedValue(value);
    }

    public void Setup(int initialValue, int newValue)
    {
        Setup(initialValue, newValue, string.Empty);
    }

    public void Setup(int initialValue, int newValue, string textMask)
    {
        if (!string.IsNullOrEmpty(textMask))
        {
            AssertUtils.IsValidArg(StringUtils.IsFormatString(textMask), "textMask - format string");
            AssertUtils.IsValidArg(StringUtils.GetFormatParametersCount(textMask) == 1, "formatParamsCount == 1");
        }

        this.initialValue = initialValue;
        this.newValue = newValue;
        this.textMask = textMask;
    }

    public override void SaveInitialState()
    {
    }

    protected override void SetCurveValue(float normalizedCurveValue)
    {
        string text = GetCurveValueText(normalizedCurveValue);
        Label.text = text;
    }

    public override void ResetToInitialState()
    {
    }

    private string GetCurveValueText(float curveValue)
    {
        var value = Mathf.Lerp(initialValue, newValue, curveValue);
        // Mathf.Lerp clamps the curve value to 0..1, and rounding goes toward newValue. For 0 to
        // 10 at 0.25 the value is 2.5, shown as 3; for 10 to 0 at 0.25 it is 7.5, shown as 7.
        var roundedValue = initialValue > newValue ? Mathf.FloorToInt(value) : Mathf.CeilToInt(value);
        return GetFormattedValue(roundedValue);
    }

    private string GetFormattedValue(int value)
    {
        if (string.IsNullOrEmpty(textMask))
        {
            return value.ToString();
        }
        else
        {
            return string.Format(textMask, value);
        }        
    }
}
