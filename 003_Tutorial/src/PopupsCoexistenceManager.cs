using System.Collections.Generic;

/// <summary>
/// Orders the shown pop-ups: each newly shown one gets a depth above the top one, the fade panel
/// lies just under the top one and blocks the UI below it, and the top panel is faded, hidden or
/// lifted as the top pop-up asks. A pop-up that hides on losing focus is hidden when another one
/// comes over it.
/// </summary>
public sealed class PopupsCoexistenceManager
{
    private const int FIRST_POPUP_DEPTH = 100;
    private const int POPUP_DEPTH_STEP = 20;
    private const int TOP_PANEL_DEPTH = 50;

    private readonly UIPanel fadePanel;
    private readonly UITransparentEventButton fadePanelButton;
    private readonly TopPanelPresenter topPanel;
    private readonly List<IPopupCoexistenceManager> shownPopups = new List<IPopupCoexistenceManager>();
    private readonly Dictionary<IPopupCoexistenceManager, int> popupDepths = new Dictionary<IPopupCoexistenceManager, int>();

    private bool isTopPanelHiddenByPopup;

    public PopupsCoexistenceManager(UIPanel fadePanel, UITransparentEventButton fadePanelButton)
        : this(fadePanel, fadePanelButton, null)
    {
    }

    public PopupsCoexistenceManager(UIPanel fadePanel, UITransparentEventButton fadePanelButton, TopPanelPresenter topPanel)
    {
        AssertUtils.NotNull(fadePanel, "fadePanel");
        AssertUtils.NotNull(fadePanelButton, "fadePanelButton");

        this.fadePanel = fadePanel;
        this.fadePanelButton = fadePanelButton;
        this.topPanel = topPanel;

        UpdateCoexistence();
    }

    /// <summary>
    /// The pop-up shown last and still shown; null when none is.
    /// </summary>
    public IPopupCoexistenceManager TopPopup
    {
        get { return shownPopups.Count > 0 ? shownPopups[shownPopups.Count - 1] : null; }
    }

    /// <summary>
    /// Puts the pop-up on top (again) and returns its depth.
    /// </summary>
    public int RegisterForShowing(IPopupCoexistenceManager popup)
    {
        AssertUtils.NotNull(popup, "popup");

        Remove(popup);
        var previousTop = TopPopup;
        var depth = previousTop == null ? FIRST_POPUP_DEPTH : popupDepths[previousTop] + POPUP_DEPTH_STEP;
        shownPopups.Add(popup);
        popupDepths[popup] = depth;
        if (previousTop != null && previousTop.IsHiddenOnLosingFocus)
        {
            // Hiding unregisters the pop-up again through its own coexistence manager.
            previousTop.HidePopup();
        }

        UpdateCoexistence();
        return depth;
    }

    public void Unregister(IPopupCoexistenceManager popup)
    {
        if (Remove(popup))
        {
            UpdateCoexistence();
        }
    }

    private bool Remove(IPopupCoexistenceManager popup)
    {
        popupDepths.Remove(popup);
        return shownPopups.Remove(popup);
    }

    private void UpdateCoexistence()
    {
        var top = TopPopup;
        var hasPopups = top != null;
        fadePanel.gameObject.SetActive(hasPopups);
        fadePanelButton.IsEnabled = hasPopups;
        var topDepth = hasPopups ? popupDepths[top] : FIRST_POPUP_DEPTH;
        fadePanel.depth = topDepth - 1;

        if (topPanel == null)
        {
            return;
        }

        var coexistence = hasPopups ? top.TopPanelCoexistence : PopupTopPanelCoexistence.RequireTopPanelFadedIfVisible;
        var mustHide = hasPopups && coexistence == PopupTopPanelCoexistence.RequireTopPanelHidden;
        if (mustHide && topPanel.IsVisible)
        {
            isTopPanelHiddenByPopup = true;
            topPanel.Hide(true);
        }
        else if (!mustHide && isTopPanelHiddenByPopup)
        {
            isTopPanelHiddenByPopup = false;
            topPanel.Show(true);
        }

        if (hasPopups && coexistence == PopupTopPanelCoexistence.RequireTopPanelOnTop)
        {
            topPanel.SetViewDepth(topDepth + POPUP_DEPTH_STEP - 1);
        }
        else
        {
            // Under the fade panel, so a shown pop-up fades it.
            topPanel.SetViewDepth(TOP_PANEL_DEPTH);
        }
    }
}
