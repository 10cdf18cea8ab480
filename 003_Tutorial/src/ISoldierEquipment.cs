/*
 * A soldier's equipment slots, with lookups by class or by name and rarity, set bonus abilities, a
 * set completion check, and the equipped items. Through its base interfaces it also supplies stats
 * and attack bonuses.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common;

public interface ISoldierEquipment : ISoldierStatsBonusProvider, ISoldierAttackStatsBonusProvider {
	IEnumerable<SoldierEquipmentSlot> Slots { get; }

	bool HasEquipment(EquipmentItemClass equipmentItemClass);
	bool HasEquipmentItem(EquipmentItemName equipmentItemName, Rarity rarity);
	EquipmentItem GetEquipment(EquipmentItemClass equipmentItemClass);
	IList<SoldierAbility> GetSetsBonusAbilities();
	bool IsSetCompleted(EquipmentItem item);
	IEnumerable<EquipmentItem> GetEquippedItems();
}
