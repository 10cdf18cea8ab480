/*
 * Equipment requests for a soldier id: remove or upgrade by equipment class, or set by item
 * identity, each returning an operation.
 */
using System;
using Dranera.Troopers.Common;
using Dranera.Unity.Common.Core;

public interface ISoldierEquipmentComponent {
	IAsyncOperation<EventArgs> RemoveEquipment(int soldierId, EquipmentItemClass equipmentItemClass);
	IAsyncOperation<EventArgs> SetEquipment(int soldierId, EquipmentItemIdentity itemIdentity);
	IAsyncOperation<EventArgs> UpgradeEquipment(int soldierId, EquipmentItemClass equipmentItemClass);
}
