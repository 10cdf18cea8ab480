using Dranera.Utils.Unity.Editor;
using System;
using UnityEngine;

/// <summary>
/// Scripts responsible for animated show/hide of the popup, plus resizing of the popup's background depending on the UI elements in it.
/// </summary>
public sealed class PopupShowHideTransition : MonoBehaviour
{
    [SerializeField] [Tooltip("Game object having all the UI of the popup as its children.")]
    private GameObject uiRoot;
    [SerializeField][Tooltip("Object responsible for animated show/hide of the popup.")]
    private UIViewTransitionWithLayout uiAnimation;
    [SerializeField][Tooltip("Object responsible for resizing of the popup's background depending on its contents.")][OptionalProperty]
    private PopupResizer popupResizer;

    public event Action Shown;
    public event Action Hidden;

    /// <summary>
    /// Gets a value indicating whether this instance is animating.
    /// </summary>
    public bool IsAnimating
    {
        get
        {
            return uiAnimation.IsInProgress;
        }
    }

    /// <summary>
    /// Starts hidden instantly; the events are subscribed after that, so this initial hide does not
    /// raise Hidden.
    /// </summary>
    private void Start()
    {
        uiAnimation.Hide(true);
        uiAnimation.Hidden += UIAnimation_Hidden;
        uiAnimation.Shown += UIAnimation_Shown;
        uiAnimation.RepositionFinished += UIAnimation_RepositionFinished;
    }

    /// <summary>
    /// Animated show of the popup.
    /// </summary>
    public void Show()
    {
        // The UI root must be active before the show animation can play on it; it is deactivated
        // again once hiding completes.
        uiRoot.SetActive(true);
        uiAnimation.Show(false);
    }

    /// <summary>
    /// Animated hide of the popup.
    /// </summary>
    public void Hide()
    {
        uiAnimation.Hide(false);
    }

    /// <summary>
    /// Resizes without animation here, unlike redraw, which animates the height change.
    /// </summary>
    private void UpdatePopupHeight()
    {
        if (popupResizer)
        {
            popupResizer.UpdatePopupHeight();
        }
    }

    private void UIAnimation_Shown()
    {
        OnShown();
    }

    private void UIAnimation_Hidden()
    {
        uiRoot.SetActive(false);
        OnHidden();
    }

    private void UIAnimation_RepositionFinished()
    {
        UpdatePopupHeight();
    }

    private void OnHidden()
    {
        var handler = Hidden;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnShown()
    {
        var handler = Shown;
        if (handler != null)
        {
            handler();
        }
    }
}
