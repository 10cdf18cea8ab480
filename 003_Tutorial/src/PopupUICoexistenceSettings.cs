using UnityEngine;

/// <summary>
/// How a pop-up shares the screen with the rest of the UI: the top panel, the blurred background,
/// the UI layers below it, and whether it hides when another pop-up comes over it.
/// </summary>
public sealed class PopupUICoexistenceSettings : MonoBehaviour
{
    [SerializeField]
    [Tooltip("How the top panel is shown while the pop-up is on top.")]
    private PopupTopPanelCoexistence topPanelCoexistence;

    [SerializeField]
    [Tooltip("Whether the pop-up hides when another pop-up is shown over it.")]
    private bool isHiddenOnLosingFocus;

    [SerializeField]
    [Tooltip("Whether the background is blurred while the pop-up is shown.")]
    private bool isBackgroundBlurred;

    [SerializeField]
    [Tooltip("Depths of the UI camera layers that are disabled while the pop-up is shown.")]
    private int[] disableUiDepthLayers = new int[0];

    public PopupTopPanelCoexistence TopPanelCoexistence
    {
        get { return topPanelCoexistence; }
    }

    public bool IsHiddenOnLosingFocus
    {
        get { return isHiddenOnLosingFocus; }
    }

    public bool IsBackgroundBlurred
    {
        get { return isBackgroundBlurred; }
    }

    public int[] DisableUiDepthLayers
    {
        get { return disableUiDepthLayers; }
    }
}
