/*
 * Controls which page of the inventory popup's tab control is selected or enabled, addressing
 * pages by InventoryTab. Each enum value is used directly as a page index, so the tab control's
 * pages must be ordered Equipment, TrainingBadges, Medals, Consumables. Reset selects the page for
 * initialTab, whose default value is Equipment.
 */
using UnityEngine;
using Dranera.PocketStrike;
using Dranera.Utils.Unity.Editor;
using Dranera.Troopers.Client.Logic;
using Dranera.Troopers.Communication;
using Dranera.Troopers.Localization;
using Dranera.Troopers.Client;
using Dranera.Troopers.Localization.Data;
using Dranera.Troopers.Common;

public class PopupInventoryView : MonoBehaviour
{
    /// <summary>
    /// The explicit values are the page indices inside tabControl.
    /// </summary>
    public enum InventoryTab
    {
        Equipment = 0,
        TrainingBadges = 1,
        Medals = 2,
        Consumables = 3
    }

    [SerializeField]
    UITabControl tabControl;

    InventoryTab initialTab;

    public void Reset()
    {
        // The page is selected through tabControl cast to TabSwitchingControl.
        int tabPageIndex = GetTabPageIndex(initialTab);
        ((TabSwitchingControl)tabControl).SelectPage(tabPageIndex);
    }

    public void SetTabEnabled(InventoryTab tab, bool isEnabled)
    {
        int tabPageIndex = GetTabPageIndex(tab);
        tabControl.SetPageEnabled(tabPageIndex, isEnabled);
    }

    private int GetTabPageIndex(InventoryTab tab)
    {
        // A plain cast, e.g. Medals gives page 2.
        return (int)tab;
    }
}
