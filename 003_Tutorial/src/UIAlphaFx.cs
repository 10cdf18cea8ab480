/*
 * Drives the sibling UIWidget's alpha from the UIEffect curve. The curve value is written straight
 * to alpha, and ResetToInitialState restores the alpha that SaveInitialState captured.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public sealed class UIAlphaFx : UIEffect
{
    private UIWidget widget;
    private float initialAlpha = 1.0f;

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
        initialAlpha = Widget.alpha;
    }

    protected override void SetCurveValue(float normalizedCurveValue)
    {
        Widget.alpha = normalizedCurveValue;
    }

    public override void ResetToInitialState()
    {
        Widget.alpha = initialAlpha;
    }
}
