/*
 * Group identity that selects equipment by item class. Filters match it against each item's Class,
 * and it orders and equates itself by that class alone.
 */
using System;
using Dranera.Troopers.Common;

/// <summary>
/// Pseudo item class determines item group under this class.
/// </summary>
public sealed class EquipmentClassGroupIdentity : EquipmentGroupIdentity
{

    public EquipmentClassGroupIdentity( EquipmentItemClass matchingEquipmentItemClass )
    {
        EquipmentItemClass = matchingEquipmentItemClass;
    }

    public override EquipmentGroupType GroupType
    {
        get
        {
            return EquipmentGroupType.EquipmentClass;
        }
    }

    public EquipmentItemClass EquipmentItemClass { get; private set; }

    /// <summary>
    /// Against another class identity, the order follows the class values. Any other identity, null
    /// included, makes this one compare greater by returning 1.
    /// </summary>
    public override int CompareTo( EquipmentGroupIdentity other )
    {
        if ( other is EquipmentClassGroupIdentity )
        {
            var classGroupIdentity = ( EquipmentClassGroupIdentity ) other;
            return EquipmentItemClass.CompareTo( classGroupIdentity.EquipmentItemClass );
        }

        return 1;
    }

    public override bool IsIdentical( EquipmentGroupIdentity other )
    {
        if ( other == null || GetType() != other.GetType() )
        {
            return false;
        }

        var identity = ( EquipmentClassGroupIdentity ) other;
        return identity.EquipmentItemClass == EquipmentItemClass;
    }

    #region Overrides of Object

    public override string ToString()
    {
        // The doubled braces are literal, so the text reads as the word Class and the class value
        // wrapped in braces.
        return string.Format( "{{Class {0}}}", this.EquipmentItemClass );
    }

    #endregion
}
