/*
 * Inventory popup that builds one presenter per inventory section in Awake, from the current
 * player's inventory access objects. It shows all four section presenters when the popup starts
 * showing, and resets the inventory and equipment presenters when it starts hiding. The presenters
 * are created once per component and reused across every show and hide.
 */
using Dranera.Architecture.Diagnostics;
using Dranera.Troopers.Common;
using Dranera.Troopers.Communication;
using UnityEngine;

public class PopupInventory : Popup
{
    [SerializeField]
    private PopupInventoryView popupInventoryView;

    [SerializeField]
    private EquipmentWorkshopView equipmentView;

    [SerializeField]
    private InventoryBadgesView trainingBadgesView;

    [SerializeField]
    private InventoryMedalsView medalsView;

    [SerializeField]
    private InventoryConsumablesView consumablesView;

    private PopupInventoryPresenter popupInventoryPresenter;

    private InventoryEquipmentPresenter equipmentPresenter;

    private InventoryTrainingBadgesPresenter trainingBadgesPresenter;

    private InventoryMedalsPresenter medalsPresenter;

    private InventoryConsumablesPresenter consumablesPresenter;

    /// <summary>
    /// Read from GameContext on every access, so Awake uses whatever player is current at that
    /// moment.
    /// </summary>
    private Player Player
    {
        get { return GameContext.Game.Player; }
    }

    protected override void Awake()
    {
        base.Awake();

        popupInventoryPresenter = new PopupInventoryPresenter(popupInventoryView);

        var equipmentAccess = Player.GetInventoryAccess<EquipmentItem>();
        var trainingBadgesAccess = Player.GetInventoryAccess<TrainingBadge>();
        var medalAccess = Player.GetInventoryAccess<Medal>();
        var medalPartAccess = Player.GetInventoryAccess<MedalPart>();
        var consumableAccess = Player.GetInventoryAccess<ConsumableItem>();

        // Equipment gets both a grouping built over its access and the access itself.
        equipmentPresenter = new InventoryEquipmentPresenter(
            equipmentView,
            new EquipmentGrouping(equipmentAccess),
            equipmentAccess);

        trainingBadgesPresenter = new InventoryTrainingBadgesPresenter(
            trainingBadgesView,
            trainingBadgesAccess);

        // Medals need access to whole medals and to medal parts.
        medalsPresenter = new InventoryMedalsPresenter(medalsView, medalAccess, medalPartAccess);

        consumablesPresenter = new InventoryConsumablesPresenter(consumablesView, consumableAccess);
    }

    protected override void OnStartShow()
    {
        trainingBadgesPresenter.ShowView();
        equipmentPresenter.ShowView();
        consumablesPresenter.ShowView();
        medalsPresenter.ShowView();
    }

    protected override void OnStartHide()
    {
        popupInventoryPresenter.Reset();
        equipmentPresenter.Reset();
    }
}
