using System;
using Dranera.Troopers.Common;

/// <summary>
/// Identity of equipment group. Should be used as access key for group data.
/// </summary>
public abstract class EquipmentGroupIdentity : IComparable<EquipmentGroupIdentity>
{
    /// <summary>
    /// Gets the type of the current group.
    /// </summary>
    /// <value>The <see cref="EquipmentGroupType"/> of current group identity.</value>
    public abstract EquipmentGroupType GroupType { get; }

    /// <summary>
    /// Compares the current instance with another object of the same type and returns an integer that indicates
    ///  whether the current instance precedes, follows, or occurs in the same position in the sort order as the
    ///  other object.
    /// </summary>
    /// <param name="other">An object to compare with this instance.</param>
    /// <returns>
    /// A value that indicates the relative order of the objects being compared.
    /// The return value has these meanings:
    /// Value 
    /// Meaning 
    /// Less than zero 
    /// This instance precedes <code>other</code> in the sort order. 
    /// Zero 
    /// This instance occurs in the same position in the sort order as <code>other</code>. 
    /// Greater than zero 
    /// This instance follows <code>other</code> in the sort order.
    /// </returns>
    public abstract int CompareTo(EquipmentGroupIdentity other);
    /// <summary>
    /// Equality check separate from CompareTo: two identities may sort at the same position without
    /// being identical.
    /// </summary>
    public abstract bool IsIdentical(EquipmentGroupIdentity other);
}

/// <summary>
/// Represents a specific equipment item grouping identity.
/// </summary>
public sealed class EquipmentItemGroupIdentity : EquipmentGroupIdentity
{
    public EquipmentItemGroupIdentity(EquipmentItemIdentity itemIdentity)
    {
        this.ItemIdentity = itemIdentity;
    }

    /// <summary>
    /// Gets the type of the current group.
    /// </summary>
    /// <value>The <see cref="EquipmentGroupType"/> of current group identity.</value>
    public override EquipmentGroupType GroupType
    {
        get
        {
            return EquipmentGroupType.EquipmentItemIdentity;
        }
    }

    public EquipmentItemIdentity ItemIdentity { get; private set; }
    
    /// <summary>
    /// Compares the current instance with another object of the same type and returns an integer that indicates
    ///  whether the current instance precedes, follows, or occurs in the same position in the sort order as the
    ///  other object.
    /// </summary>
    /// <param name="other">An object to compare with this instance.</param>
    /// <returns>
    /// A value that indicates the relative order of the objects being compared.
    /// The return value has these meanings:
    /// Value 
    /// Meaning 
    /// Less than zero 
    /// This instance precedes <code>other</code> in the sort order. 
    /// Zero 
    /// This instance occurs in the same position in the sort order as <code>other</code>. 
    /// Greater than zero 
    /// This instance follows <code>other</code> in the sort order.
    /// </returns>
    public override int CompareTo(EquipmentGroupIdentity other)
    {
        if (other is EquipmentItemGroupIdentity)
        {
            var otherItemIdentity = (EquipmentItemGroupIdentity)other;
            // Negated so higher levels sort first; ties fall to rarity, also highest first, then
            // name ascending. Example: level 5 precedes level 3; at equal level, higher rarity
            // precedes lower.
            int result = -this.ItemIdentity.ItemLevel.CompareTo(otherItemIdentity.ItemIdentity.ItemLevel);
            if (result == 0)
            {
                result = -this.ItemIdentity.ItemRarity.CompareTo(otherItemIdentity.ItemIdentity.ItemRarity);
                if (result == 0)
                {
                    result = this.ItemIdentity.ItemName.CompareTo(otherItemIdentity.ItemIdentity.ItemName);
                }
            }

            return result;
        }

        // Item identities always sort before identities of any other type.
        return -1;
    }

    public override bool IsIdentical(EquipmentGroupIdentity other)
    {
        // Requires the exact same runtime type, so different identity kinds are never identical.
        if (other == null || this.GetType() != other.GetType())
        {
            return false;
        }

        var otherItemIdentity = (EquipmentItemGroupIdentity)other;
        return otherItemIdentity.ItemIdentity.IsIdentical(this.ItemIdentity);
    }

    public override string ToString()
    {
        return string.Format("{{Item {0}-{1}-{2}}}", this.ItemIdentity.ItemName, ItemIdentity.ItemRarity, this.ItemIdentity.ItemLevel);
    }
}

/// <summary>
/// Represents a equipment set grouping identity.
/// </summary>
public sealed class EquipmentSetGroupIdentity : EquipmentGroupIdentity
{
    /// <summary>
    /// Initializes a new instance of the <see cref="EquipmentSetGroupIdentity"/> class.
    /// </summary>
    /// <param name="setName">Name of the set.</param>
    public EquipmentSetGroupIdentity(EquipmentSetName setName)
    {
        this.SetName = setName;
    }

    /// <summary>
    /// Gets the type of the current group.
    /// </summary>
    /// <value>The <see cref="EquipmentGroupType"/> of current group identity.</value>
    public override EquipmentGroupType GroupType
    {
        get
        {
            return EquipmentGroupType.EquipmentSetName;
        }
    }

    public EquipmentSetName SetName { get; private set; }

    /// <summary>
    /// Compares the current instance with another object of the same type and returns an integer that indicates
    ///  whether the current instance precedes, follows, or occurs in the same position in the sort order as the
    ///  other object.
    /// </summary>
    /// <param name="other">An object to compare with this instance.</param>
    /// <returns>
    /// A value that indicates the relative order of the objects being compared.
    /// The return value has these meanings:
    /// Value 
    /// Meaning 
    /// Less than zero 
    /// This instance precedes <code>other</code> in the sort order. 
    /// Zero 
    /// This instance occurs in the same position in the sort order as <code>other</code>. 
    /// Greater than zero 
    /// This instance follows <code>other</code> in the sort order.
    /// </returns>
    public override int CompareTo(EquipmentGroupIdentity other)
    {
        if (other is EquipmentSetGroupIdentity)
        {
            var otherSetIdentity = (EquipmentSetGroupIdentity)other;
            return this.SetName.CompareTo(otherSetIdentity.SetName);
        }

        // Set identities always sort after identities of other types, mirroring the item identity
        // returning -1.
        return 1;
    }

    public override bool IsIdentical(EquipmentGroupIdentity other)
    {
        if (other == null || this.GetType() != other.GetType())
        {
            return false;
        }

        var otherSetName = (EquipmentSetGroupIdentity)other;
        return otherSetName.SetName == SetName;
    }

    public override string ToString()
    {
        return string.Format("{{SetType {0}}}", this.SetName);
    }
}
