using System;
using UnityEngine;

/// <summary>
/// A part of the player's soldier's preview screen, which manages overall visualization of the view.
/// </summary>
public sealed class PlayerSoldierPreviewMainView : MonoBehaviour
{
    /// <summary>
    /// Codes of the soldier's preview screen's tabs.
    /// </summary>
    public enum RightSideTab
    {
        /// <summary>
        /// Code of the soldier equipment's tab.
        /// </summary>
        Equipment = 0,
        /// <summary>
        /// Code of the soldier rank's up tab.
        /// </summary>
        RankUp = 1,
        /// <summary>
        /// Code of the soldier training's tab.
        /// </summary>
        Training = 2,
    }

    /// <summary>
    /// Invokes when player requests to hide.
    /// </summary>
    public event Action Hide;

    /// <summary>
    /// Invokes when disabled tab is clicked.
    /// </summary>
    public event Action<RightSideTab> DisabledTabClicked;

    [Tooltip("Button navigating back through the UI.")]
    [SerializeField]
    private UIEventButton backButton;
    [Tooltip("Object controlling tabs at the rights side of the screen.")]
    [SerializeField]
    private UITabControl rightSideTabs;

    /// <summary>
    /// Never assigned, so it stays Equipment (0); ResetView therefore always returns to the
    /// equipment tab.
    /// </summary>
    private RightSideTab initialRightSideTab;

    /// <summary>
    /// Gets current tab of the right side of the preview screen.
    /// </summary>
    public RightSideTab CurrentTab
    {
        // Falls back to the initial tab until the tab control has a selected page.
        get
        {  
            if (rightSideTabs.HasSelectedPage)
            {
                return (RightSideTab)rightSideTabs.SelectedPage;
            }

            return initialRightSideTab;
        }
    }

    private void Awake()
    {
        backButton.Click += BackButton_Click;
        rightSideTabs.DisabledPageSelected += RightSideTabs_DisabledPageSelected;
    }

    /// <summary>
    /// Shows certain tab at the right side of the soldier's preview screen.
    /// </summary>
    /// <param name="tab">The specific tab to show.</param>
    public void ShowTab(RightSideTab tab)
    {
        int page = GetTabPageIndex(tab);
        rightSideTabs.SelectPage(page);
    }

    /// <summary>
    /// Enables or disables certain tab at the right side of the soldier's preview screen.
    /// </summary>
    /// <param name="tab">The specific tab to enable or disable.</param>
    /// <param name="isEnabled">A value indicating whether the specific tab should be enabled.</param>
    public void SetTabEnabled(RightSideTab tab, bool isEnabled)
    {
        int page = GetTabPageIndex(tab);
        rightSideTabs.SetPageEnabled(page, isEnabled);
    }

    /// <summary>
    /// Resets the main view current state to the initial one.
    /// </summary>
    public void ResetView()
    {
        ShowTab(initialRightSideTab);
    }

    /// <summary>
    /// Tab values map straight to page indices, so the enum order must match the order of the pages
    /// in the tab control.
    /// </summary>
    private int GetTabPageIndex(RightSideTab tab)
    {
        return (int)tab;
    }

    private RightSideTab GetRightSideTab(int pageIndex)
    {
        return (RightSideTab)pageIndex;
    }

    private void BackButton_Click()
    {
        OnHide();
    }

    /// <summary>
    /// Casting an unknown index gives an enum value with no named member rather than an error.
    /// </summary>
    private void RightSideTabs_DisabledPageSelected(int pageIndex)
    {
        var tab = GetRightSideTab(pageIndex);
        OnDisabledTabClicked(tab);
    }

    private void OnHide()
    {
        var handler = Hide;
        
        if (handler != null)
        {
            handler();
        }
    }

    private void OnDisabledTabClicked(RightSideTab tab)
    {
        if (DisabledTabClicked != null)
        {
            DisabledTabClicked(tab);
        }
    }
}
