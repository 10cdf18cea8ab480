using Dranera.Troopers.Common;

/// <summary>
/// Default equipment filter. This filter should match all equipment items.
/// </summary>
public sealed class AllItemsGroupIdentity : EquipmentGroupIdentity
{
    public AllItemsGroupIdentity()
    {
    }

    public override EquipmentGroupType GroupType
    {
        get { return EquipmentGroupType.Any; }
    }

    /// <summary>
    /// All such identities compare as equal to any identity.
    /// </summary>
    public override int CompareTo( EquipmentGroupIdentity other )
    {
        return 0;
    }


    public override bool IsIdentical( EquipmentGroupIdentity other )
    {
        // Any two instances count as identical; a null argument throws here.
        return other.GetType() == GetType();
    }
}
