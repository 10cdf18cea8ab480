using System;
using UnityEngine;

/// <summary>
/// Button where update handled by marker and counter.
/// Holds event button.
/// </summary>
public class UIButtonWithMarkerAndCounter : MonoBehaviour
{
    [SerializeField]
    private UIEventButton button;
    [SerializeField]
    private UISprite marker;
    [SerializeField]
    private UISlicedCounter counter;

    public event Action Click;

    private void Awake()
    {
        button.Click += Button_Click;
    }

    /// <summary>
    /// Shows "marker" sign. Same like "give user attention".
    /// If marker was shown, hides counter.
    /// </summary>
    public void ShowMarker()
    {
        // The marker and the counter are mutually exclusive; showing one always hides the other.
        marker.gameObject.SetActive(true);
        HideCounter();
    }

    /// <summary>
    /// Shows counter an updates it. If marker was shown, hides it.
    /// </summary>
    /// <param name="count"> The new count value.</param>
    public void ShowCounter(int count)
    {
        // A count of zero or less hides the counter, and the marker is hidden anyway, so no sign
        // remains.
        counter.Show(count);
        HideMarker();
    }

    /// <summary>
    /// Hides all showing signs.
    /// </summary>
    public void HideSigns()
    {
        HideMarker();
        HideCounter();
    }

    private void HideCounter()
    {
        // Show with zero is how the counter is hidden.
        counter.Show(0);
    }

    private void HideMarker()
    {
        marker.gameObject.SetActive(false);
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
