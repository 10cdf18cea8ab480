/*
 * Keeps the shop's chest sale slots in step with server data and grants a chest whenever a slot is
 * consumed. Update builds new slots and reuses any existing slot equal to a new one, so the
 * existing instance and its subscription stay. It subscribes only new slots, unsubscribes old
 * slots that found no match, then raises Updated. The consume handler puts a Chest of the slot's
 * name and tier into the inventory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;

public sealed class ChestSaleProgress
{
    private readonly IInventoryAccess<Chest> playerInventory;
    private readonly GameConfigProvider gameConfigProvider;

    public ChestSaleProgress(IInventoryAccess<Chest> playerInventory)
    {
        this.playerInventory = playerInventory;
        gameConfigProvider = new GameConfigProvider();
        SaleSlots = new List<ChestSaleSlot>();
    }

    public event Action Updated;

    private ShopConfiguration ShopConfiguration
    {
        get
        {
            return gameConfigProvider.ShopConfiguration;
        }
    }

    public IEnumerable<ChestSaleSlot> SaleSlots
    {
        get;
        private set;
    }

    public void Update(ChestSaleProgressData chestSaleProgressData)
    {
        SaleSlots = CreateSaleSlots(chestSaleProgressData.Slots);

        OnUpdated();
    }

    private IEnumerable<ChestSaleSlot> CreateSaleSlots(IEnumerable<ChestSaleSlotData> slotsData)
    {
        var newSaleSlots = new List<ChestSaleSlot>();

        foreach (var chestSaleSlotData in slotsData)
        {
            ChestSaleSlot chestSaleSlot;

            // Free slot data gets its own subclass, which carries a cooldown timer; all other slot
            // data becomes a plain ChestSaleSlot.
            if (chestSaleSlotData is FreeChestSaleSlotData)
            {
                var limitedFreeChestSaleSlotData = (FreeChestSaleSlotData)chestSaleSlotData;

                chestSaleSlot = new FreeChestSaleSlot(limitedFreeChestSaleSlotData, ShopConfiguration);
            }
            else
            {
                chestSaleSlot = new ChestSaleSlot(chestSaleSlotData, ShopConfiguration);
            }

            newSaleSlots.Add(chestSaleSlot);
        }

        var result = new List<ChestSaleSlot>();

        foreach (var newSaleSlot in newSaleSlots)
        {
            // Equality compares type, chest, tier and price, plus the remaining timer time for
            // free slots. A matching old slot is kept in place of the fresh copy, and it is
            // already subscribed.
            var equivalentSlot = SaleSlots.FirstOrDefault(s => s.Equals(newSaleSlot));

            if (equivalentSlot != null) // Replace obsolete slot with the same slot that exists already
            {
                result.Add(equivalentSlot);
            }
            else
            {
                result.Add(newSaleSlot);
                newSaleSlot.Consumed += SaleSlot_Consumed;
            }
        }

        // An old slot with no equal in the result is dropped, so its handler is detached and it no
        // longer grants chests.
        foreach (var oldSlot in SaleSlots)
        {
            var equivalentSlot = result.FirstOrDefault(s => s.Equals(oldSlot));

            if (equivalentSlot == null)
            {
                oldSlot.Consumed -= SaleSlot_Consumed;
            }
        }

        return result;
    }

    private void SaleSlot_Consumed(ChestSaleConsumeEventArgs args)
    {
        var chestIdentity = new ChestIdentity(args.ChestName, args.ChestTier);
        var newChest = new Chest(chestIdentity);

        playerInventory.PutItem(newChest);
    }

    private void OnUpdated()
    {
        var handler = Updated;

        if (handler != null)
        {
            handler();
        }
    }
}
