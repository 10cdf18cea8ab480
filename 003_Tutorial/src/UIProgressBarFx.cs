/*
 * Animates the sibling UIProgressBar from one value to another, shown as a fraction of maxValue.
 */
using UnityEngine;

[RequireComponent(typeof(UIProgressBar))]
public sealed class UIProgressBarFx : UIEffect
{
    private UIProgressBar uiProgressBar;
    private float initialValue;
    private float newValue;
    private float maxValue;

    private UIProgressBar ProgressBar
    {
        get
        {
            if (uiProgressBar == null)
            {
                uiProgressBar = GetComponent<UIProgressBar>();
            }

            return uiProgressBar;
        }
    }

    public void Setup(int initialValue, int newValue, float maxValue)
    {
        this.initialValue = initialValue;
        this.newValue = newValue;
        this.maxValue = maxValue;
    }

    /// <summary>
    /// Nothing is saved or restored; the bar's starting value comes from Setup instead.
    /// </summary>
    public override void SaveInitialState()
    {
    }

    public override void ResetToInitialState()
    {
    }

    protected override void SetCurveValue(float normalizedCurveValue)
    {
        // Example: Setup(20, 50, 100) at a value of 0.5 lerps to 35 and sets the bar to 0.35.
        // Setup must run before this.
        ProgressBar.value = Mathf.Lerp(initialValue, newValue, normalizedCurveValue) / maxValue;
    }
}
