/// <summary>
/// Ways to group equipment: Any, or by item identity, class or set name.
/// </summary>
public enum EquipmentGroupType
{
    Any,
    EquipmentItemIdentity,
    EquipmentClass,
    EquipmentSetName
}
