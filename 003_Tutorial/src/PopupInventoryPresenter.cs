/*
 * Thin presenter holding the inventory view; Reset forwards straight to the view, and
 * PopupInventory calls it when the popup starts hiding.
 */
using Dranera.UnityCommon.Presenters;
using Dranera.Troopers.Common;
using Dranera.Architecture.Diagnostics;

public class PopupInventoryPresenter
{
    private PopupInventoryView view;

    public PopupInventoryPresenter(PopupInventoryView view)
    {
        this.view = view;
    }

    public void Reset()
    {
        view.Reset();
    }
}
