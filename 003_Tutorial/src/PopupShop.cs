/*
 * Shop popup that opens on a requested section, product contents or product. If the popup is
 * already open, each Show overload switches sections directly. Otherwise it refreshes section
 * availability, stores the switch in onShow and shows the popup, and OnStartShow runs that stored
 * action once. After that run, onShow falls back to opening the first new arrival or the default
 * section.
 */
using System;
using System.Collections.Generic;
using Dranera.Unity;
using UnityEngine;

public sealed class PopupShop : Popup
{
    [Tooltip("Object responsible for switching between different shop's sections.")]
    [SerializeField]
    private ShopSectionsSwitcher shopSections;

    /// <summary>
    /// One-shot action for the next show. Start sets it to SwitchSectionToPrior, and it is reset to
    /// that after each use.
    /// </summary>
    private Action onShow;

    private ShopSectionViewsAvailabilityValidator sectionsAvailabilityValidator = new ShopSectionViewsAvailabilityValidator();

    private void Start()
    {
        onShow = SwitchSectionToPrior;
    }

    public void Show(ShopSection section)
    {
        if (IsActive)
        {
            SwitchSection(section);
        }
        else
        {
            Setup(section);
            Show();
        }
    }

    public void Show(ShopProductContents productContents)
    {
        if (IsActive)
        {
            SwitchSection(productContents);
        }
        else
        {
            Setup(productContents);
            Show();
        }
    }

    public void Show(ShopProduct product)
    {
        if (IsActive)
        {
            SwitchSection(product);
        }
        else
        {
            Setup(product);
            Show();
        }
    }

    protected override void OnStartShow()
    {
        // The close callback is registered every time showing starts, and then the pending onShow
        // runs.
        SetOnBeforeCloseCallback(OnBeforeCloseEventHandler);
        InvokeOnShowCallback();
    }

    private void SwitchSection(ShopSection section)
    {
        shopSections.SwitchSectionTo(section);
    }

    private void SwitchSection(ShopProductContents productContents)
    {
        shopSections.SwitchSectionTo(productContents);
    }

    private void SwitchSection(ShopProduct product)
    {
        shopSections.SwitchSectionTo(product);
    }

    private void Setup(ShopSection section)
    {
        UpdateSectionsAvailability();
        // The lambda captures the section, so the switch happens later in OnStartShow rather than
        // here.
        onShow = () => SwitchSection(section);
    }

    private void Setup(ShopProductContents productContents)
    {
        UpdateSectionsAvailability();
        onShow = () => SwitchSection(productContents);
    }

    private void Setup(ShopProduct product)
    {
        UpdateSectionsAvailability();
        onShow = () => SwitchSection(product);
    }

    private void SwitchSectionToPrior()
    {
        ShopProduct newArrival = GetFirstNewArrival();
        if (newArrival != null)
        {
            shopSections.SwitchSectionTo(newArrival);
        }
        else
        {
            shopSections.SwitchSectionToDefault();
        }
    }

    private ShopProduct GetFirstNewArrival()
    {
        // Sections are scanned in enum order, and the first section with any new-arrival product
        // wins. Within that section, the first product returned by GetShopProducts is used.
        ShopSection[] sections = EnumUtils.GetValues<ShopSection>();
        foreach (ShopSection section in sections)
        {
            IList<ShopProduct> productList = GameContext.Game.Shop.GetShopProducts(product => product.Contents.IsInSection(section) && product.IsNewArrival);
            if (productList.Count > 0)
            {
                return productList[0];
            }
        }

        // Returns null when no section has a new arrival, which makes SwitchSectionToPrior use the
        // default section.
        return null;
    }

    private void UpdateSectionsAvailability()
    {
        // Availability is refreshed only through Setup, so Show calls on an already open popup
        // skip this step.
        foreach (ShopSection section in EnumUtils.GetValues<ShopSection>())
        {
            ShopSectionAvailabilityState sectionAvailabilityState = sectionsAvailabilityValidator.GetSectionAvailabilityState(section);
            shopSections.SetSectionAvailable(section, sectionAvailabilityState);
        }
    }

    private void InvokeOnShowCallback()
    {
        onShow();
        // Reset after the call, so a later plain Show without Setup opens the prior section
        // instead of repeating the old request.
        onShow = SwitchSectionToPrior;
    }

    private void OnBeforeCloseEventHandler()
    {
        shopSections.HideSections();
    }
}
