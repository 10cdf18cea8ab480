/*
 * Manages a player soldier's equipment slots: each change sends a server operation first, then
 * applies the same change locally by moving items between slot and inventory, charging prices for
 * removal and upgrade, calling UpdateStatsBonus and raising an event that PlayerSoldier listens
 * to. Setting and upgrading throw when the slot is in the wrong state, while removing from an
 * empty slot does nothing. Every public change first stamps ChangedAt with server time.
 */
using System;
using Dranera.Troopers.Common;

/// <summary>
/// Экипировка солдата игрока.
/// </summary>
public sealed class PlayerSoldierEquipment : SoldierEquipment
{
	private readonly ISoldierEquipmentComponent equipmentComponent;
	private readonly IInventoryAccess<EquipmentItem> equipmentInventory;
	private readonly IPriceCollector priceCollector;
	private readonly ISoldierPassport soldierPassport;

	/// <summary>
	/// Инициализирует новый экземпляр класса <see cref="PlayerSoldierEquipment"/>.
	/// </summary>
	/// <param name="soldierPassport">Паспорт солдата.</param>
	/// <param name="equipmentComponent">Компонент, обеспечивающий работу с экипировкой солдата во время игры.</param>
	/// <param name="equipmentInventory">Инвентарь экипировки.</param>
	/// <param name="priceCollector">Взиматель платы за экипировку.</param>
	/// <param name="equipmentData">Данные об экипировке солдата.</param>
	public PlayerSoldierEquipment(ISoldierPassport soldierPassport,
		ISoldierEquipmentComponent equipmentComponent, IInventoryAccess<EquipmentItem> equipmentInventory,
		IPriceCollector priceCollector, SoldierEquipmentData equipmentData)
		: base(equipmentData)
	{
		this.equipmentInventory = equipmentInventory;
		this.equipmentComponent = equipmentComponent;
		this.priceCollector = priceCollector;
		this.soldierPassport = soldierPassport;
	}

	#region Public Properties

	/// <summary>
	/// Дата и время последнего изменения комплектации доспехов.
	/// </summary>
	public DateTime ChangedAt { get; private set; }

	#endregion

	#region Public methods

	public event Action<EquipmentItem> EquipmentRemoved;
	
	public event Action<EquipmentItem> EquipmentSet;
	
	public event Action<EquipmentItem> EquipmentUpgraded;

	/// <summary>
	/// Проверяет возможность установки доспеха на юнита.
	/// </summary>
	/// <param name="equipmentItem">Доспех.</param>
	/// <returns><c>true</c> - если установка доспеха разрешения, иначе <c>false</c>.</returns>
	public bool IsSoldierRarityAllowsEquip(EquipmentItem equipmentItem)
	{
		// Compares the enums' numeric values, so an item is allowed when its rarity value is no
		// higher than the soldier's; equal rarities pass.
		return (int)this.soldierPassport.Rarity >= (int)equipmentItem.Rarity;
	}

	/// <summary>
	///     Установка экипировки.
	/// </summary>
	public void SetEquipment(EquipmentItem equipmentItem)
	{
		// Stamped before the slot check, so ChangedAt moves even when the call throws or, in
		// RemoveEquipment, changes nothing.
		UpdateChangedTime();
		var slot = GetAdjustableSlot(equipmentItem.Class);
		if (!slot.HasEquipment)
		{
			// The server request goes out before local state changes; SetEquipmentItemToSlot then
			// takes the item out of the inventory.
			SendSetEquipmentRequest(equipmentItem);
			SetEquipmentItemToSlot(slot, equipmentItem);
			
			AnalyticLogger.LogEquipmentUse(equipmentItem, AnalyticLogger.EquipmentUseType.Equip);
		}
		else
		{
			throw new InvalidOperationException(
				string.Format("Can't set equipment item to the slot {0}, because slot is not empty.",
					equipmentItem.Class));
		}
	}

	/// <summary>
	///     Снятие экипировки из слота.
	/// </summary>
	public void RemoveEquipment(EquipmentItemClass equipmentItemClass)
	{
		UpdateChangedTime();
		var slot = GetAdjustableSlot(equipmentItemClass);
		if (slot.HasEquipment)
		{
			SendRemoveEquipmentRequest(equipmentItemClass);
			
			// Logged before RemoveItemFromSlot because that call clears slot.Equipment.
			AnalyticLogger.LogEquipmentUse(slot.Equipment, AnalyticLogger.EquipmentUseType.Remove);
			RemoveItemFromSlot(slot);
		}
	}

	/// <summary>
	///     Апгрейд экипировки в слоте.
	/// </summary>
	public void UpgradeEquipment(EquipmentItemClass equipmentItemClass)
	{
		UpdateChangedTime();
		var slot = GetAdjustableSlot(equipmentItemClass);
		if (slot.HasEquipment)
		{
			SendUpgradeEquipmentRequest(equipmentItemClass);
			UpgradeSlotEquipment(slot);
		}
		else
			throw new InvalidOperationException(
				string.Format("Can't upgrade equipment item in the slot {0}, because slot is empty.",
					equipmentItemClass));
	}

	#endregion

	#region Private methods


	private void ConsumeEquipmentUpgradeParts(EquipmentItem item)
	{
		// Parts are copies with the same name and rarity at the salvaged level, whatever the
		// upgraded item's own level. Example: upgrading a level-2 item takes UpgradeItemsCount
		// (the count configured for level 3) such level-0 items from inventory.
		var itemIdentity = new EquipmentItemIdentity(item.Name, item.Rarity, EquipmentItem.SALVAGED_ITEM_LEVEL);
		var equipmentItem = new EquipmentItem(itemIdentity);
		equipmentInventory.TakeItems(equipmentItem, item.UpgradeItemsCount);
	}

	private void OnEquipmentRemoved(EquipmentItem item)
	{
		var eventHandler = EquipmentRemoved;
		if (eventHandler != null) eventHandler(item);
	}

	private void OnEquipmentSet(EquipmentItem item)
	{
		var eventHandler = EquipmentSet;
		if (eventHandler != null) eventHandler(item);
	}

	private void OnEquipmentUpgraded(EquipmentItem item)
	{
		var eventHandler = EquipmentUpgraded;
		if (eventHandler != null) eventHandler(item);
	}

	private void RemoveItemFromSlot(AdjustableSoldierEquipmentSlot slot)
	{
		// Captured before the slot is cleared so the same item can go back into inventory and be
		// passed to the event.
		var item = slot.Equipment;
		// The removal price is read from the slot while it still holds the item.
		priceCollector.PayPrice(slot.GetRemoveItemPrice());
		slot.RemoveEquipment();
		equipmentInventory.PutItem(item);
		UpdateStatsBonus();
		OnEquipmentRemoved(item);
	}

	private void SendRemoveEquipmentRequest(EquipmentItemClass equipmentItemClass)
	{
		var operation =
			equipmentComponent.RemoveEquipment(soldierPassport.Id, equipmentItemClass);
		operation.Send();
	}

	private void SendSetEquipmentRequest(EquipmentItem equipmentItem)
	{
		var operation =
			equipmentComponent.SetEquipment(soldierPassport.Id, equipmentItem.Identity);
		operation.Send();
	}

	private void SendUpgradeEquipmentRequest(EquipmentItemClass equipmentItemClass)
	{
		var operation =
			equipmentComponent.UpgradeEquipment(soldierPassport.Id, equipmentItemClass);
		operation.Send();
	}

	private void SetEquipmentItemToSlot(AdjustableSoldierEquipmentSlot slot, EquipmentItem equipmentItem)
	{
		slot.SetEquipment(equipmentItem);
		equipmentInventory.TakeItem(equipmentItem);
		// The stat bonus is refreshed after each slot change so it reflects the items now worn.
		UpdateStatsBonus();
		OnEquipmentSet(equipmentItem);
	}

	private void UpdateChangedTime()
	{
		ChangedAt = ServerTime.UtcNow;
	}

	private void UpgradeSlotEquipment(AdjustableSoldierEquipmentSlot slot)
	{
		// The price is read from the pre-upgrade item, before CreateUpgradedItem replaces it in
		// the slot.
		var equipmentItemUpgradePrice = EquipmentConfiguration.GetItemUpgradePrice(slot.Equipment);
		ConsumeEquipmentUpgradeParts(slot.Equipment);
		priceCollector.PayPrice(equipmentItemUpgradePrice);
		
		AnalyticLogger.LogCashSpent(AnalyticLogger.CashSpentReason.EquipLevelUp, (int)equipmentItemUpgradePrice.Amount);
		
		var item = EquipmentConfiguration.CreateUpgradedItem(slot.Equipment);
		// The slot gets a new item object from the configuration; the old one is not returned to
		// the inventory.
		slot.SetEquipment(item);
		
		AnalyticLogger.LogEquipmentLevelUp(item, (int)equipmentItemUpgradePrice.Amount);
		
		UpdateStatsBonus();
		OnEquipmentUpgraded(item);
	}

	#endregion
}
