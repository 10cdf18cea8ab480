/*
 * Salvages one equipment item by its identity as an async operation.
 */
using System;
using Dranera.Unity.Common.Core;
using Dranera.Troopers.Common;

public interface IEquipmentWorkshopComponent
{
    IAsyncOperation<EventArgs> SalvageEquipmentItem(EquipmentItemIdentity itemIdentity);
}
