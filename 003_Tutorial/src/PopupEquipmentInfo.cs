/*
 * Popup wrapper around EquipmentInfoView. Setup sets the caption to the item's localized name and
 * fills the view. When the view closes, the carried callback is registered as the popup's
 * after-close callback before Hide, and after an upgrade the popup redraws.
 */
using Dranera.Architecture.Diagnostics;
using Dranera.Troopers.Communication;
using UnityEngine;
using Dranera.Unity.Extensions;

public sealed class PopupEquipmentInfo : Popup
{
    [SerializeField]
    private EquipmentInfoView view;

    private void Start()
    {
        view.Closed += Presenter_Closed;
        view.EquipmentUpgraded += View_EquipmentUpgraded;
    }

    public void Setup(EquipmentItemFittingRoom itemFittingRoom)
    {
        SetCaption(GetCaption(itemFittingRoom.Item));
        view.Setup(itemFittingRoom);
    }

    private string GetCaption(EquipmentItem equipmentItem)
    {
        return EquipmentLocUtils.GetLocalizedName(equipmentItem.Name);
    }

    private void Presenter_Closed(EquipmentInfoClosedEventArgs e)
    {
        SetOnAfterCloseCallback(e.OnAfterHideCallback);
        Hide();
    }

    private void View_EquipmentUpgraded()
    {
        Redraw();
    }
}
