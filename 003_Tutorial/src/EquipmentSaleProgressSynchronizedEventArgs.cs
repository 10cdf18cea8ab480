/*
 * Wraps an EquipmentSaleProgressData snapshot of slots and a timer for delivery after a sync;
 * unlike most argument types here, it does not derive from EventArgs.
 */
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;
using Dranera.Troopers.Common;

public class EquipmentSaleProgressSynchronizedEventArgs
{
    public EquipmentSaleProgressSynchronizedEventArgs(EquipmentSaleProgressData equipmentSaleProgressData)
    {
        EquipmentSaleProgressData = equipmentSaleProgressData;
    }

    public EquipmentSaleProgressData EquipmentSaleProgressData { get; private set; }
}
