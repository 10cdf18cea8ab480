/*
 * Shows one shop section at a time. Awake builds one presenter per section view and wires each
 * tab's click to SwitchSectionTo. Every SwitchSectionTo overload ends in Show, which finds the
 * section's presenter and, if it differs from the current one, first hides the current one through
 * HideSections. Show then marks the tab selected and has the presenter show its view with the
 * scroll parameters. SetSectionAvailable only changes how the tabs look; it does not stop Show
 * from opening a section.
 */
using System;
using UnityEngine;

/// <summary>
/// The shop's section tabs and section views: shows one section at a time, opened by its tab or on
/// a product (its new arrivals are viewed once it is hidden), and keeps each tab as available, disabled or hidden as it is told.
/// </summary>
public sealed class ShopSectionsSwitcher : MonoBehaviour
{
    [Serializable]
    private sealed class SectionTab
    {
        [SerializeField]
        private ShopSection section;

        [SerializeField]
        private UIEventButton button;

        public ShopSection Section
        {
            get { return section; }
        }

        public UIEventButton Button
        {
            get { return button; }
        }
    }

    [Tooltip("The section shown when the shop opens on nothing in particular.")]
    [SerializeField]
    private ShopSection defaultSection = ShopSection.Resources;

    [Tooltip("The tab buttons, one per section.")]
    [SerializeField]
    private SectionTab[] tabs = new SectionTab[0];

    [Tooltip("The section views, one per section.")]
    [SerializeField]
    private ShopSectionProductsView[] sectionViews = new ShopSectionProductsView[0];

    /// <summary>
    /// Kept in the same order as sectionViews: GetPresenter finds a section's view at index i and
    /// returns presenters[i].
    /// </summary>
    private ShopSectionProductsPresenter[] presenters;
    private ShopSectionProductsPresenter currentPresenter;
    /// <summary>
    /// Only meaningful while currentPresenter is not null; HideSections uses it to reset the hidden
    /// section's new arrivals.
    /// </summary>
    private ShopSection currentSection;

    private void Awake()
    {
        presenters = new ShopSectionProductsPresenter[sectionViews.Length];
        for (int i = 0; i < sectionViews.Length; i++)
        {
            presenters[i] = new ShopSectionProductsPresenter(sectionViews[i], GameContext.Game.Shop, GameContext.Game.Player.Resources);
        }

        foreach (var tab in tabs)
        {
            // Copied into a local so that each click handler captures its own tab's section.
            var section = tab.Section;
            tab.Button.Click += () => SwitchSectionTo(section);
        }
    }

    public void SwitchSectionTo(ShopSection section)
    {
        // Opening from a tab resets the scroll position and targets no product.
        Show(section, new ShopSectionScrollParameters(false));
    }

    public void SwitchSectionTo(ShopProductContents productContents)
    {
        SwitchSectionTo(productContents.GetSection());
    }

    /// <summary>
    /// Shows the product's section, opened on the product.
    /// </summary>
    public void SwitchSectionTo(ShopProduct product)
    {
        AssertUtils.NotNull(product, "product");

        // The product's contents decide which section opens; the section then starts its tiles at
        // this product.
        Show(product.Contents.GetSection(), new ShopSectionScrollParameters(product));
    }

    public void SwitchSectionToDefault()
    {
        SwitchSectionTo(defaultSection);
    }

    public void HideSections()
    {
        if (currentPresenter != null)
        {
            currentPresenter.HideView();
            currentPresenter = null;
            // Its new arrivals were shown marked (its tiles are built frames after ShowView): the next showing has them viewed.
            GameContext.Game.Shop.ResetNewArrivals(currentSection);
        }
    }

    public void SetSectionAvailable(ShopSection section, ShopSectionAvailabilityState state)
    {
        foreach (var tab in tabs)
        {
            if (tab.Section == section)
            {
                // A Hidden tab is deactivated. An Unavailable tab stays visible, and only an
                // Available tab is passed true.
                tab.Button.gameObject.SetActive(state != ShopSectionAvailabilityState.Hidden);
                tab.Button.SetState(state == ShopSectionAvailabilityState.Available);
            }
        }
    }

    private void Show(ShopSection section, ShopSectionScrollParameters scrollParameters)
    {
        var presenter = GetPresenter(section);
        // Showing the same section again skips the hide and only refreshes the presenter, so its
        // new arrivals are not reset.
        if (presenter != currentPresenter)
        {
            HideSections();
            currentPresenter = presenter;
            currentSection = section;
        }

        SelectTab(section);
        currentPresenter.ShowView(scrollParameters);
    }

    private void SelectTab(ShopSection section)
    {
        foreach (var tab in tabs)
        {
            // A disabled tab keeps its state unless it is the target. For example, opening a
            // product in an Unavailable section still marks that section's tab Selected.
            if (tab.Button.IsEnabled || tab.Section == section)
            {
                tab.Button.SetState(tab.Section == section ? UIEventButton.UIEventButtonState.Selected : UIEventButton.UIEventButtonState.Enabled);
            }
        }
    }

    private ShopSectionProductsPresenter GetPresenter(ShopSection section)
    {
        for (int i = 0; i < sectionViews.Length; i++)
        {
            if (sectionViews[i].Section == section)
            {
                return presenters[i];
            }
        }

        // Every section reachable from a tab, a product or defaultSection needs a view in
        // sectionViews, or showing it throws here.
        throw new ArgumentException(string.Format("The shop has no view of the section {0}.", section));
    }
}
