/*
 * Shifts the depth of every UIPanel under a popup's root by an offset handed out by the shared
 * PopupsCoexistenceManager, so the popup draws at its place among the other popups. Popup calls
 * UpdateForShowingPopup on show, UpdateForHidingPopup on hide and BringInForward when an already
 * active popup is shown again.
 */
using UnityEngine;

/// <summary>
/// Implementation of manager, taking care of depth and panel-clipping coexistence for the pop-up.
/// </summary>
public sealed class PopupCoexistenceManager : IPopupCoexistenceManager
{
    private readonly Popup popup;
    private readonly UIPanel[] panels;

    private readonly PopupsCoexistenceManager popupsCoexistenceManager;
    private readonly PopupUICoexistenceSettings uiCoexistenceSettings;

    public PopupCoexistenceManager(PopupsCoexistenceManager popupsCoexistenceManager, Popup popup, UIPanel rootPanel, PopupUICoexistenceSettings uiCoexistenceSettings)
    {
        this.popup = popup;
        this.popupsCoexistenceManager = popupsCoexistenceManager;
        this.uiCoexistenceSettings = uiCoexistenceSettings;

        // Panels are gathered once, inactive ones included, so panels added under the root later
        // never receive the offset.
        this.panels = GetPanels(rootPanel.gameObject);

        rootPanel.depth = 0;
    }

    public int PopupDepth { get; private set; }

    public PopupTopPanelCoexistence TopPanelCoexistence { get { return uiCoexistenceSettings.TopPanelCoexistence; } }

    public bool IsHiddenOnLosingFocus { get { return uiCoexistenceSettings.IsHiddenOnLosingFocus; } }

    public void HidePopup()
    {
        popup.Hide();
    }

    public void UpdateForShowingPopup()
    {
        var depth = popupsCoexistenceManager.RegisterForShowing(this);

        AddDepthToPanels(depth);
    }

    public void UpdateForHidingPopup()
    {
        RemoveDepthFromPanels(PopupDepth);

        popupsCoexistenceManager.Unregister(this);
    }

    public void BringInForward()
    {
        RemoveDepthFromPanels(PopupDepth);

        UpdateForShowingPopup();
    }

    private UIPanel[] GetPanels(GameObject root)
    {
        return root.GetComponentsInChildren<UIPanel>(true);
    }

    private void AddDepthToPanels(int depth)
    {
        PopupDepth = depth;

        foreach (var panel in panels)
        {
            // Example: a child panel at depth 2 with an offset of 100 becomes 102, and
            // RemoveDepthFromPanels(100) takes it back to 2.
            panel.depth += depth;
        }
    }

    private void RemoveDepthFromPanels(int depth)
    {
        foreach (var panel in panels)
        {
            panel.depth -= depth;
        }
    }
}
