/*
 * Builds equipment groups for inventory browsing by running filter chains over a read-only
 * inventory. A caller passes the current chain of filters. The stacks that pass it are either
 * totalled into one group or split by a group type into candidate filters, and each candidate is
 * appended to the chain to form a sub-group. Every EquipmentGroup gets this grouping object, its
 * own chain and an item count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;

using EquipmentSetName = Dranera.Troopers.Common.EquipmentSetName;

public sealed class EquipmentGrouping
{
    #region FIelds

    private readonly IInventoryReadAccess<EquipmentItem> inventory;

    #endregion

    #region Constructors

    /// <summary>
    /// Keeps only the inventory reference, so every query reads it afresh and groups reflect the
    /// inventory at call time.
    /// </summary>
    public EquipmentGrouping( IInventoryReadAccess<EquipmentItem> inventory ) {
        this.inventory = inventory;
    }

    #endregion

    #region Public methods

    //Method find equipment item in inventory that is described by group identity
    public EquipmentItem GetEquipmentItem( EquipmentItemGroupIdentity groupIdentity ) {
            // Returns a new item built from the first identical stack's identity rather than the
            // stored item, or null when no stack matches.
            List<InventoryItemStack<EquipmentItem>> itemStacks = inventory.GetItemStacks( item => 
                    item.Identity.IsIdentical( groupIdentity.ItemIdentity ) ).ToList();
            if ( itemStacks.Count > 0 ){
                return new EquipmentItem( itemStacks[ 0 ].Item.Identity );
            }
            return null;
        }

    public EquipmentGroup GetEquipmentGroup( IEnumerable<IEquipmentFilter> filtersQueue ) {
        var filtersSequence = new EquipmentFiltersSequence( filtersQueue );
        // The count is the sum of the stack counts that pass the whole chain, so an empty chain
        // counts the whole inventory.
        IList<InventoryItemStack<EquipmentItem>> quantities = GetInventoryItemQuantities( filtersSequence );

        int totalItemsCount = 0;
        foreach ( InventoryItemStack<EquipmentItem> quantity in quantities )
        {
            totalItemsCount += quantity.Count;
        }
        return new EquipmentGroup( this, filtersSequence, totalItemsCount );
    }

    public IList<EquipmentGroup> GetEquipmentGroups( IList<IEquipmentFilter> filtersQueue, EquipmentGroupType groupType )
    {
        var filtersSequence = new EquipmentFiltersSequence( filtersQueue );
        // Stacks are filtered once by the incoming chain and reused for every candidate, so each
        // candidate only has to test its own filter.
        IList<InventoryItemStack<EquipmentItem>> itemQuantities = GetInventoryItemQuantities( filtersSequence );
        IList<EquipmentFilter> filters = GetFilters( itemQuantities, groupType );

        var groups = new List<EquipmentGroup>( filters.Count );
        for ( int i = 0; i < filters.Count; i++ )
        {
            EquipmentFilter filter = filters[ i ];
            // Class and set candidates cover every enum value, so candidates with no stacks still
            // produce a group with count 0.
            IList<EquipmentGroup> equipmentGroups = CreateEquipmentGroups( itemQuantities, filtersQueue, filter );
            groups.AddRange( equipmentGroups );
        }
        return groups;
    }

    #endregion

    #region Service methods

    private IList<InventoryItemStack<EquipmentItem>> GetInventoryItemQuantities( IEquipmentFilter filter ) {
        return new List<InventoryItemStack<EquipmentItem>>( inventory.GetItemStacks( filter.IsMatch ) );
    }

    private IList<EquipmentGroup> CreateEquipmentGroups( IList<InventoryItemStack<EquipmentItem>> itemQuantities,
                                                         IList<IEquipmentFilter> filtersSequence, IEquipmentFilter filter ) {
        int itemsCount = GetMatchingEquipmentItemsCount( itemQuantities, filter );
        EquipmentFiltersSequence groupFilter = CreateGroupFilter( filtersSequence, filter );

        // For example, three units of an item at level 2 yield three groups of count 1, while
        // level 0 items of one identity form a single group with their total count.
        if ( AreFilteredItemsPseudoDifferent( filter ) )
        {
            var allLeveledEquipment = new EquipmentGroup[ itemsCount ];
            for ( int i = 0; i < itemsCount; i++ ) {
                allLeveledEquipment[ i ] = new EquipmentGroup( this, groupFilter, 1 );
            }
            return allLeveledEquipment;
        }
        return new [] {
            new EquipmentGroup( this, groupFilter, itemsCount )
        };
    }

    private static EquipmentFiltersSequence CreateGroupFilter(IList<IEquipmentFilter> filtersSequence, IEquipmentFilter filter) {
        // Copies the chain before appending, so the caller's list and the chains of sibling groups
        // stay unchanged.
        var groupFilterSequence = new List<IEquipmentFilter>( filtersSequence );
        groupFilterSequence.Add(filter);
        var groupFilter = new EquipmentFiltersSequence(groupFilterSequence);
        return groupFilter;
    }

    /// <summary>
    /// Only item-identity filters can split into per-unit groups; class and set filters always
    /// produce a single group.
    /// </summary>
    private bool AreFilteredItemsPseudoDifferent(IEquipmentFilter filter) {
        if (filter.GroupIdentity.GroupType == EquipmentGroupType.EquipmentItemIdentity) {
            var itemGroupIdentity = (EquipmentItemGroupIdentity) filter.GroupIdentity;
            return itemGroupIdentity.ItemIdentity.ItemLevel > 0; // do not want to group equipment items of this level
        }
        return false;
    }

    /// <summary>
    /// The stacks passed in were already narrowed by the parent chain, so only the new filter is
    /// tested. For example, matching stacks of 2 and 5 give 7.
    /// </summary>
    private static int GetMatchingEquipmentItemsCount( IList<InventoryItemStack<EquipmentItem>> itemQuantities, IEquipmentFilter filter )
    {
        int itemsCount = 0;
        for ( int j = 0; j < itemQuantities.Count; j++ )
        {
            InventoryItemStack<EquipmentItem> stack = itemQuantities[ j ];
            if ( !filter.IsMatch( stack.Item ) ) {
                continue;
            }
            itemsCount += stack.Count;
        }
        return itemsCount;
    }

    private static IList<EquipmentFilter> GetFilters( IList<InventoryItemStack<EquipmentItem>> quantities, EquipmentGroupType groupType ) {
        switch ( groupType ) {
            case EquipmentGroupType.EquipmentItemIdentity:
                return GetEquipmentIdentityFilters( quantities );
            case EquipmentGroupType.EquipmentClass:
                return GetEquipmentClassFilters();
            case EquipmentGroupType.EquipmentSetName:
                return GetEquipmentSetNameFilters();
            default:
                Logger.LogError( string.Format( "Specified group type {0} for soldier equipment is not implemented.", groupType ),
                    "UNGROUPED" );
                // An unsupported group type yields no candidates, so GetEquipmentGroups returns an
                // empty list.
                return new EquipmentFilter[ 0 ];
        }
    }

    private static IList<EquipmentFilter> GetEquipmentIdentityFilters( IList<InventoryItemStack<EquipmentItem>> itemQuantities )
    {
        // Makes one candidate per stack, in stack order, each matching that stack's exact item
        // identity.
        var filters = new List<EquipmentFilter>( itemQuantities.Count );
        for ( int i = 0; i < itemQuantities.Count; i++ ) {
            InventoryItemStack<EquipmentItem> itemStack = itemQuantities[ i ];
            var groupIdentity = new EquipmentItemGroupIdentity( itemStack.Item.Identity );
            var filter = new EquipmentFilter( groupIdentity );
            filters.Add( filter );
        }
        return filters;
    }

    private static IList<EquipmentFilter> GetEquipmentClassFilters() {
        // Every declared class value becomes a candidate in enum order, whether or not any stack
        // has that class.
        EquipmentItemClass[] equipmentItemClasses = (EquipmentItemClass[])Enum.GetValues( typeof(EquipmentItemClass) );
        var filters = new List<EquipmentFilter>(equipmentItemClasses.Length);
        for ( int i = 0; i < equipmentItemClasses.Length; i++ ) {
            EquipmentItemClass equipmentItemClass = equipmentItemClasses[ i ];
            var groupIdentity = new EquipmentClassGroupIdentity( equipmentItemClass );
            var filter = new EquipmentFilter( groupIdentity );
            filters.Add( filter );
        }
        return filters;
    }

    private static IList<EquipmentFilter> GetEquipmentSetNameFilters() {
        // Follows the same pattern over set names, using the alias declared above so the enum
        // resolves to the common namespace type.
        EquipmentSetName[] equipmentItemSetNames = (EquipmentSetName[]) Enum.GetValues(typeof (EquipmentSetName));
        var filters = new List<EquipmentFilter>(equipmentItemSetNames.Length);
        for (int i = 0; i < equipmentItemSetNames.Length; i++) {
            EquipmentSetName equipmentItemSetName = equipmentItemSetNames[i];
            var groupIdentity = new EquipmentSetGroupIdentity(equipmentItemSetName);
            var filter = new EquipmentFilter(groupIdentity);
            filters.Add(filter);
        }
        return filters;
    }
        #endregion
}
