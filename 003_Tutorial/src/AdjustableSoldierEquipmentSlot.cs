using Dranera.Troopers.Common;

/// <summary>
/// Слот надеваемого экипировочного предмета солдата.
/// </summary>
public sealed class AdjustableSoldierEquipmentSlot : SoldierEquipmentSlot
{
	/// <summary>
	/// Slot for one item class; Equipment is null when empty.
	/// </summary>
	public AdjustableSoldierEquipmentSlot(EquipmentItemClass equipmentItemClass)
		: base(equipmentItemClass)
	{
	}

	/// <summary>
	///     Применение предмета экипировки.
	/// </summary>
	public void SetEquipment(EquipmentItem item)
	{
		Equipment = item;
	}

	/// <summary>
	///     Удаление предмета экипировки.
	/// </summary>
	public void RemoveEquipment()
	{
		Equipment = null;
	}
}
