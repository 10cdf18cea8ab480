/// <summary>
/// An equipment matcher tied to a group identity; IsMatch tests one item.
/// </summary>
public interface IEquipmentFilter
{
    EquipmentGroupIdentity GroupIdentity { get; }

    bool IsMatch(EquipmentItem item);
}
