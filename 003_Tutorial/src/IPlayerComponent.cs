/*
 * Player requests, each returning an IAsyncOperation: name validation and change, progress reset,
 * energy and equipment sale synchronization, and fetching a profile by player id.
 */
using System;
using Dranera.Unity.Common.Core;

public interface IPlayerComponent {
	IAsyncOperation<string> ValidateName(string name);
	IAsyncOperation<string> ChangeName(string name);
	IAsyncOperation<EventArgs> ResetGameProgress();
	IAsyncOperation<PlayerEnergySynchronizedEventArgs> SynchronizeEnergy();
	IAsyncOperation<EquipmentSaleProgressSynchronizedEventArgs> SynchronizeEquipmenSaleProgress();
	IAsyncOperation<PlayerProfileReceivedEventArgs> GetPlayerProfile(string playerId);
}
