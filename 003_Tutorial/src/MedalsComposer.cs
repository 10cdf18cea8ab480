/*
 * Produces one display entry per medal kind from snapshots of the medal and medal part
 * inventories. Each part stack is paired with the medal it converts to, and each medal stack with
 * its parts. Missing halves are filled with zero-count stacks, and the result is sorted with
 * MedalUtils.CompareMedals.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class MedalsComposer
{
    #region Fields

    private readonly List<InventoryItemStack<Medal>> medalStacks;
    private readonly List<InventoryItemStack<MedalPart>> medalPartStacks;

    #endregion

    #region Constructor

    public MedalsComposer( IInventoryReadAccess<Medal> medalsInventory, IInventoryReadAccess<MedalPart> medalPartsInventory ) {
        // The lists of stacks are fixed at construction, so stacks added to or removed from the
        // inventories later are not seen by this instance.
        medalStacks = medalsInventory.GetItemStacks().ToList();
        medalPartStacks = medalPartsInventory.GetItemStacks().ToList();
    }

    #endregion

    #region Public methods

    public IEnumerable<InventoryMedalRepresentationData> GetMedalsRepresentations() {
        var gatheredMedalsData = new List<InventoryMedalRepresentationData>();

        foreach ( var medalPartStack in medalPartStacks ) {
            //Medal item returned by assemble method of medal part is not contain medal set and should be additionally matched
            Medal matchedMedal = InventoryUtils.ToMedal( medalPartStack.Item );
            //Find proper medal stack
            InventoryItemStack<Medal> medalStack = medalStacks
                .FirstOrDefault( stack => stack.Item.IsIdentical( matchedMedal ) ) ?? new InventoryItemStack<Medal>( matchedMedal, 0 );
            var medalRepresentation = new InventoryMedalRepresentationData {
                MedalStack = medalStack,
                MedalPartStack = medalPartStack
            };
            gatheredMedalsData.Add( medalRepresentation );
        }

        //Add medal stacks that have no corresponded medal parts
        foreach ( InventoryItemStack<Medal> medalStack in medalStacks ) {
            // Skips medals already paired in the first pass; only unpaired medals get a zero-count
            // part stack converted from the medal.
            if ( !gatheredMedalsData.Any( representation => representation.MedalStack.Item.IsIdentical( medalStack.Item ) ) ) {
                var medalPartStack = new InventoryItemStack<MedalPart>( InventoryUtils.ToMedalPart( medalStack.Item ), 0 );
                var medalRepresentation = new InventoryMedalRepresentationData {
                    MedalStack = medalStack,
                    MedalPartStack = medalPartStack
                };
                gatheredMedalsData.Add( medalRepresentation );
            }
        }

        //Medals should be sorted for proper view
        gatheredMedalsData.Sort( ( medal1, medal2 ) => MedalUtils.CompareMedals( medal1.MedalStack.Item, medal2.MedalStack.Item ) );
        // Entries come back ordered by medal type, then by soldier class for special medals, then
        // by tier.
        return gatheredMedalsData;
    }

    #endregion
}
