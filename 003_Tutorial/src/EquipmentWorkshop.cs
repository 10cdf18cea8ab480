/*
 * Performs equipment salvage. It asks the workshop component to salvage an item, then updates the
 * local inventory by removing the item and adding the parts the equipment configuration assigns to
 * it, and finally logs the event.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Configuration;

public sealed class EquipmentWorkshop
{
    #region Constructors

    #region Fields

    private readonly IInventoryAccess<EquipmentItem> equipmentInventory;
    private readonly IEquipmentWorkshopComponent equipmentWorkshopComponent;
    private readonly EquipmentConfiguration cfg;

    #endregion

    public EquipmentWorkshop(IInventoryAccess<EquipmentItem> equipmentInventory, IEquipmentWorkshopComponent equipmentWorkshopComponent)
    {
        this.equipmentWorkshopComponent = equipmentWorkshopComponent;
        this.equipmentInventory = equipmentInventory;
        // Configuration is read once when the workshop is built and reused for every salvage.
        cfg = GetEquipmentConfiguration();
    }

    #endregion

    #region Public methods

    public int GetCount(System.Predicate<EquipmentItem> match)
    {
        return equipmentInventory.GetCount( match );
    }

    /// <summary>
    /// The request is sent before the local inventory changes. The returned operation is not kept,
    /// so the local update neither waits for nor depends on its outcome.
    /// </summary>
    public void SalvageItem( EquipmentItem equipmentItem ) {
        SendSalvageItemRequest( equipmentItem );
        SalvageInventoryItem( equipmentItem );
        AnalyticLogger.LogEquipmentBreak( equipmentItem );
    }

    #endregion

    #region Service methods

    private EquipmentConfiguration GetEquipmentConfiguration() {
        var loader = new GameConfigProvider();
        return loader.EquipmentConfiguration;
    }

    private void SendSalvageItemRequest( EquipmentItem equipmentItem ) {
        IAsyncOperation<System.EventArgs> salvageItemRequest = equipmentWorkshopComponent.SalvageEquipmentItem(equipmentItem.Identity);
        salvageItemRequest.Send();
    }

    private void SalvageInventoryItem( EquipmentItem equipmentItem ) {
        equipmentInventory.TakeItem( equipmentItem );
        IEnumerable<EquipmentItem> salvageParts = cfg.GetSalvageItemParts( equipmentItem );
        equipmentInventory.PutItems( salvageParts );
    }

    #endregion
}
