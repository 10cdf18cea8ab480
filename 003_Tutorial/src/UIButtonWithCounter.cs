using System;
using UnityEngine;

/// <summary>
/// Routine button with sliced counter which looks as red round icon with white text inside.
/// Behavior is event button.
/// </summary>
public sealed class UIButtonWithCounter : UIWidgetContainer
{
    [SerializeField]
    private UIEventButton button;
    [SerializeField]
    private UISlicedCounter counter;

    public event Action Click;

    private void Awake()
    {
        // Subscribes in Awake, so the button reference must be assigned before the object is first
        // activated.
        button.Click += Button_Click;
    }

    /// <summary>
    /// Updates the counter. If count is zero then counter will be hidden.
    /// </summary>
    /// <param name="count"> The new count value.</param>
    public void UpdateCounter(int count)
    {
        // A count of zero or less hides the counter object.
        counter.Show(count);
    }

    private void Button_Click()
    {
        OnButtonClick();
    }

    private void OnButtonClick()
    {
        if (Click != null)
        {
            Click();
        }
    }
}
