/*
 * Ordered chain of equipment filters that acts as one filter: an item matches only when every
 * filter in the chain matches. The last filter's identity names the chain. Callers derive shorter
 * chains from it without changing it.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common;

public sealed class EquipmentFiltersSequence : IEquipmentFilter, IEnumerable<IEquipmentFilter>
{
    private readonly List<IEquipmentFilter> filtersQueue;

    public EquipmentFiltersSequence( IEnumerable<IEquipmentFilter> filtersQueue ) {
        // Copies the input, so later changes to the caller's collection do not alter this chain.
        this.filtersQueue = new List<IEquipmentFilter>( filtersQueue );
    }

    public EquipmentGroupIdentity GroupIdentity
    {
        get {
            if ( filtersQueue.Count > 0 ) {
                IEquipmentFilter lastFilter = filtersQueue[ filtersQueue.Count - 1 ];
                return lastFilter.GroupIdentity;
            }
            // An empty chain reports a fresh all-items identity, so its ToString gives Any.
            return new AllItemsGroupIdentity();
        }
    }

    public IList<IEquipmentFilter> ExcludeLast()
    {
        // Zero filters and one filter both yield an empty list; otherwise the result is a copy
        // without the last filter.
        if ( filtersQueue.Count < 2 ) {
            return new IEquipmentFilter[ 0 ];
        }
        var newFiltersQueue = new List<IEquipmentFilter>();
        foreach ( IEquipmentFilter filter in filtersQueue )
        {
            newFiltersQueue.Add( filter );
        }
        newFiltersQueue.RemoveAt( newFiltersQueue.Count - 1 );
        return newFiltersQueue;
    }

    public IList<IEquipmentFilter> Exclude(EquipmentGroupType extraFilter)
    {
        var newFiltersQueue = new List<IEquipmentFilter>();
        foreach (IEquipmentFilter filter in filtersQueue)
        {
            // Drops every filter whose group type equals the given one and keeps the rest in their
            // original order.
            if (filter.GroupIdentity.GroupType != extraFilter)
            {
                newFiltersQueue.Add(filter);
            }
        }
        return newFiltersQueue;
    }

    #region Implementation of IEquipmentFilter

    public bool IsMatch( EquipmentItem item )
    {
        // Stops at the first failing filter; an empty chain matches every item.
        foreach ( IEquipmentFilter filter in filtersQueue ) {
            if ( !filter.IsMatch( item ) ) {
                return false;
            }
        }
        return true;
    }

    #endregion

    #region Implementation of IEnumerable

    public IEnumerator<IEquipmentFilter> GetEnumerator() {
        return filtersQueue.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    #endregion

    #region Overrides of Object

    public override string ToString() {

        if ( GroupIdentity.GroupType == EquipmentGroupType.Any ) {
            return EquipmentGroupType.Any.ToString();
        }

        string result = string.Empty;
        for ( int i = 0; i < filtersQueue.Count; i++ ) {
            IEquipmentFilter filter = filtersQueue[ i ];
            // Each filter is prefixed with an arrow, so two filters give text that starts with an
            // arrow before the first filter.
            result += " --> " + filter;
        }
        return result;
    }

    #endregion
}
