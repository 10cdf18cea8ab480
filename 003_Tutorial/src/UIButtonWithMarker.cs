using System;
using UnityEngine;

/// <summary>
/// Routine button with marker showing.
/// Holds event button inside.
/// </summary>
public class UIButtonWithMarker : MonoBehaviour
{
    [SerializeField]
    private UIEventButton button;
    [SerializeField]
    private UISprite marker;

    public event Action Click;

    private void Awake()
    {
        // The button must be assigned in the inspector before Awake runs.
        button.Click += Button_Click;
    }

    /// <summary>
    /// Show or hide marker sign. Same like "give user attention".
    /// </summary>
    /// <param name="isShown"> Indicate if marker should be shown or hide.</param>
    public void UpdateMarker(bool isShown)
    {
        // Toggles only the marker object; the button stays clickable either way.
        marker.gameObject.SetActive(isShown);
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
