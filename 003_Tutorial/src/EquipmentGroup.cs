using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Userdata;
using Dranera.Troopers.Unity;

/// <summary>
/// Represents a group of equipments for given filter.
/// </summary>
public sealed class EquipmentGroup : IComparable<EquipmentGroup>
{
    private readonly EquipmentFiltersSequence filtersSequence;
    private readonly EquipmentGrouping itemsGrouping;

    public EquipmentGroup(EquipmentGrouping itemsGrouping, EquipmentFiltersSequence filtersSequence, int itemsCount)
    {
        this.filtersSequence = filtersSequence;
        this.itemsGrouping = itemsGrouping;
        this.ItemsCount = itemsCount;
    }

    /// <summary>
    /// Gets the identity of the group .
    /// </summary>
    public EquipmentGroupIdentity Identity
    {
        get
        {
            return this.filtersSequence.GroupIdentity;
        }
    }

    /// <summary>
    /// Gets the items count in group.
    /// </summary>
    /// <value>The items count.</value>
    public int ItemsCount { get; private set; }

    /// <summary>
    /// Gets value indicating whether this instance is unique equipment item quantity.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is unique equipment item quantity; otherwise, <c>false</c>.
    /// </value>
    public bool IsUniqueEquipmentItemQuantity
    {
        get
        {
            return this.Identity is EquipmentItemGroupIdentity;
        }
    }

    /// <summary>
    /// Gets the item.
    /// </summary>
    /// <returns>The single equipment item which is in group</returns>
    /// <exception cref="InvalidOperationException">If <see cref="IsUniqueEquipmentItemQuantity"/> is false.</exception>
    public EquipmentItem GetItem()
    {
        try
        {
            // Casting rather than checking first lets a non-item identity surface as
            // InvalidOperationException, matching IsUniqueEquipmentItemQuantity being false.
            return this.itemsGrouping.GetEquipmentItem((EquipmentItemGroupIdentity)this.Identity);
        }
        catch (InvalidCastException)
        {
            throw new InvalidOperationException("Group does not represent a unique equipment item.");
        }
    }

    /// <summary>
    /// Gets the contents.
    /// </summary>
    /// <param name="groupType">Type of the group.</param>
    /// <returns>The group items depending on group type specified</returns>
    public IList<EquipmentGroup> GetContents(EquipmentGroupType groupType)
    {
        // The whole filter chain is passed so the listed subgroups stay inside this group's
        // filters; only the grouping type of the children varies.
        return this.itemsGrouping.GetEquipmentGroups(this.filtersSequence.ToList(), groupType);
    }

    /// <summary>
    /// Gets the container of this group without the filter of the specified type.
    /// </summary>
    /// <param name="extraFilterType">Type of the filter to exclude.</param>
    /// <returns>Return new <see cref="EquipmentGroup"/> instance based on remaining filters.</returns>
    public EquipmentGroup GetContainer(EquipmentGroupType extraFilterType)
    {
        // Drops only the filter of the given type, keeping the rest in order, so the result can
        // skip several levels rather than just the innermost one.
        return this.itemsGrouping.GetEquipmentGroup(this.filtersSequence.Exclude(extraFilterType));
    }

    /// <summary>
    /// Gets the container for current equipment group.
    /// </summary>
    /// <returns>Return new <see cref="EquipmentGroup"/> instance based on specified item.</returns>
    public EquipmentGroup GetContainer()
    {
        // Removes the innermost filter, giving the group one level up.
        return this.itemsGrouping.GetEquipmentGroup(this.filtersSequence.ExcludeLast());
    }

    /// <summary>
    /// Gets the refreshed group with actual items count
    /// </summary>
    public EquipmentGroup GetRefreshed()
    {
        // The count is fixed at construction, so a fresh group is fetched through the grouping to
        // pick up the current number of items.
        return this.itemsGrouping.GetEquipmentGroup(this.filtersSequence);
    }

    /// <summary>
    /// Gets the subgroup.
    /// </summary>
    /// <param name="subgroupFilter">The subgroup filter.</param>
    /// <returns>Subgroup as new instance <see cref="EquipmentGroup"/> based on specified filter.</returns>
    public EquipmentGroup GetSubgroup(IEquipmentFilter subgroupFilter)
    {
        // A new list keeps this group's filters untouched; the subgroup filter goes last, making
        // it the innermost level.
        List<IEquipmentFilter> filters = new List<IEquipmentFilter>();
        filters.AddRange(this.filtersSequence);
        filters.Add(subgroupFilter);
        return this.itemsGrouping.GetEquipmentGroup(filters);
    }

    /// <summary>
    /// Determines whether this group has specified container.
    /// </summary>
    /// <param name="groupType">The group type.</param>
    /// <returns>True in case container defined, otherwise false.</returns>
    public bool HasContainer(EquipmentGroupType groupType)
    {
        return this.filtersSequence.Any(filter => filter.GroupIdentity.GroupType == groupType);
    }

    /// <summary>
    /// Gets the container identity.
    /// </summary>
    /// <param name="groupType">Type of the group.</param>
    /// <returns>The filter identity with specified <code>groupType</code> defined within filters.</returns>
    public EquipmentGroupIdentity GetContainerIdentity(EquipmentGroupType groupType)
    {
        // When several filters share the type, the first one in the sequence wins.
        var filter = this.filtersSequence.FirstOrDefault(f => f.GroupIdentity.GroupType == groupType);
        if (filter == null)
        {
            throw new InvalidOperationException(string.Format("The group doesn't have the specified group {0} as container.", groupType));
        }

        return filter.GroupIdentity;
    }

    /// <summary>
    /// Basing on group identity this instance should be ordered.
    /// </summary>
    public int CompareTo(EquipmentGroup other)
    {
        // Ordering follows the identity only; item count plays no part.
        return this.Identity.CompareTo(other.Identity);
    }

    public override string ToString()
    {
        return string.Format("Group generator: {0}", this.filtersSequence);
    }
}
