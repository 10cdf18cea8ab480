/*
 * Identifies an equipment sale slot for viewed-product tracking by item name, rarity and capacity,
 * and uses supplied count to order entries for the same slot.
 */
using Dranera.Troopers.Common;

public class EquipmentNewArrivalIdentity : ShopNewArrivalIdentity
{
	public EquipmentNewArrivalIdentity(EquipmentSaleSlotData equipmentSaleSlotData)
	{
		this.EquipmentSaleSlotData = equipmentSaleSlotData;
	}

	public EquipmentSaleSlotData EquipmentSaleSlotData { get; set; }

	/// <summary>
	/// True when the other identity has the same item, rarity and capacity and this one has the
	/// smaller supplied count. For example, counts 2 and 5 make the count-2 identity return true
	/// against the count-5 one. Storage uses this to drop such entries.
	/// </summary>
	public override bool IsNewerThan(ShopNewArrivalIdentity identity)
	{
		if (identity is EquipmentNewArrivalIdentity)
		{
			EquipmentNewArrivalIdentity equipmentNewArrivalIdentity = (EquipmentNewArrivalIdentity)identity;
			return this.EquipmentSaleSlotData.EquipmentItemName == equipmentNewArrivalIdentity.EquipmentSaleSlotData.EquipmentItemName &&
				this.EquipmentSaleSlotData.Rarity == equipmentNewArrivalIdentity.EquipmentSaleSlotData.Rarity &&
				this.EquipmentSaleSlotData.Capacity == equipmentNewArrivalIdentity.EquipmentSaleSlotData.Capacity &&
				this.EquipmentSaleSlotData.SuppliedCount < equipmentNewArrivalIdentity.EquipmentSaleSlotData.SuppliedCount;
		}
		return false;
	}

	/// <summary>
	/// Supplied count is left out, so identities that differ only in that count still match as
	/// viewed.
	/// </summary>
	public override bool IsIdentical(ShopNewArrivalIdentity identity)
	{
		if (identity is EquipmentNewArrivalIdentity)
		{
			EquipmentNewArrivalIdentity equipmentNewArrivalIdentity = (EquipmentNewArrivalIdentity)identity;
			return this.EquipmentSaleSlotData.EquipmentItemName == equipmentNewArrivalIdentity.EquipmentSaleSlotData.EquipmentItemName &&
				this.EquipmentSaleSlotData.Rarity == equipmentNewArrivalIdentity.EquipmentSaleSlotData.Rarity &&
				this.EquipmentSaleSlotData.Capacity == equipmentNewArrivalIdentity.EquipmentSaleSlotData.Capacity;
		}
		return false;
	}
}
