/*
 * Soldier requests added to the equipment ones: fighter status, healing completion and sync, rank
 * upgrade, training with badge stacks, and cooldown reset, all keyed by soldier id.
 */
using System;
using System.Collections.Generic;
using Dranera.Troopers.Common;
using Dranera.Unity.Common.Core;

public interface ISoldierComponent : ISoldierEquipmentComponent {
	IAsyncOperation<EventArgs> ChangeSoldierFighterStatus(int soldierId, bool isFighter);

	IAsyncOperation<EventArgs> CompleteSoldierHealing(int soldierId);
	IAsyncOperation<EventArgs> SynchronizeSoldierHealing(int soldierId);

	IAsyncOperation<EventArgs> UpdagradeSoldierRank(int soldierId);

	IAsyncOperation<EventArgs> TrainSoldier(int soldierId, IEnumerable<InventoryItemIdentityStack> badgeStacks);

	IAsyncOperation<EventArgs> ResetSoldierCooldown(int soldierId);
}
