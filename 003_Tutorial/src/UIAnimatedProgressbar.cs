using UnityEngine;

/// <summary>
/// A progress bar with a label of its value that moves to a new value over a given time.
/// </summary>
public sealed class UIAnimatedProgressbar : MonoBehaviour
{
    private const string DEFAULT_TEXT_MASK = "{0}";

    [Tooltip("Bar showing the value as a part of the maximum.")]
    [SerializeField]
    private UIProgressBar progressBar;

    [Tooltip("Label showing the value through the text mask.")]
    [SerializeField]
    private UILabel valueLabel;

    private string textMask = DEFAULT_TEXT_MASK;
    private float shownValue;
    private float startValue;
    private int targetValue;
    private int maxValue;
    private float duration;
    private float elapsedTime;

    /// <summary>
    /// Sets the format of the label, whose only format item is the value, e.g. "{0}/20".
    /// </summary>
    public void SetTextMask(string mask)
    {
        textMask = mask;
    }

    /// <summary>
    /// Moves the bar and the label from the value shown now to the value in the duration, in
    /// seconds; with no duration the value is shown at once.
    /// </summary>
    public void SetValueAnimated(int value, int maxValue, float duration = 0f)
    {
        startValue = shownValue;
        targetValue = value;
        this.maxValue = maxValue;
        this.duration = duration;
        elapsedTime = 0f;

        if (duration <= 0f)
        {
            ShowValue(value);
        }
    }

    private void Update()
    {
        if (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            ShowValue(Mathf.Lerp(startValue, targetValue, elapsedTime / duration));
        }
    }

    private void ShowValue(float value)
    {
        shownValue = value;
        progressBar.value = maxValue > 0 ? value / maxValue : 0f;
        valueLabel.text = string.Format(textMask, Mathf.RoundToInt(value));
    }
}
