/*
 * Keeps draft card sale slots in step with server slot data and puts bought cards into the player
 * inventory when a slot is consumed. UpdateData rebuilds the slots, then raises Updated. A slot
 * equal to an existing one keeps the existing object, so its subscription and timer survive. New
 * slots are subscribed to SaleSlot_Consumed and dropped slots are unsubscribed, so each live slot
 * feeds the handler once.
 */
using System;
using Dranera.Troopers.Common;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Carries the card name and amount that a slot reports when it is consumed.
/// </summary>
public class DraftCardConsumptionEventArgs : EventArgs
{
    public DraftCardConsumptionEventArgs(DraftCardName draftCardName, int draftCardsAmount)
    {
        DraftCardName = draftCardName;
        DraftCardsAmount = draftCardsAmount;
    }

    public DraftCardName DraftCardName { get; private set; }

    public int DraftCardsAmount { get; private set; }
}

public sealed class DraftCardSaleProgress
{
    public event Action Updated;

    public IEnumerable<DraftCardSaleSlot> SaleSlots { get; private set; }

    private readonly IInventoryAccess<DraftCard> playerInventory;
    private readonly GameConfigProvider gameConfigProvider;

    public DraftCardSaleProgress(IInventoryAccess<DraftCard> playerInventory)
    {
        this.playerInventory = playerInventory;
        this.gameConfigProvider = new GameConfigProvider();
        // Starts empty so that the first CreateSaleSlots call has a list to compare against.
        SaleSlots = new List<DraftCardSaleSlot>();
    }
    
    public void UpdateData(DraftCardSaleProgressData draftCardSaleProgressData)
    {
        SaleSlots = CreateSaleSlots(draftCardSaleProgressData.Slots);
        this.OnUpdated();
    }

    private ShopConfiguration ShopConfiguration
    {
        get { return this.gameConfigProvider.ShopConfiguration; }
    }

    private IEnumerable<DraftCardSaleSlot> CreateSaleSlots(IEnumerable<DraftCardSaleSlotData> slotsData)
    {
        // Builds fresh slot objects from the data. A FreeDraftCardSaleSlotData entry becomes a
        // FreeDraftCardSaleSlot with its own timer.
        var saleSlotsCache = new List<DraftCardSaleSlot>();

        foreach (var draftCardSaleSlotData in slotsData)
        {
            DraftCardSaleSlot saleSlot;
            if (draftCardSaleSlotData is FreeDraftCardSaleSlotData)
            {
                var data = (FreeDraftCardSaleSlotData)draftCardSaleSlotData;
                saleSlot = new FreeDraftCardSaleSlot(data, this.ShopConfiguration);
            }
            else
            {
                saleSlot = new DraftCardSaleSlot(draftCardSaleSlotData, this.ShopConfiguration);
            }

            saleSlotsCache.Add(saleSlot);
        }

        var updatedList = new List<DraftCardSaleSlot>();

        foreach (var chestSaleSlot in saleSlotsCache)
        {
            // Equals compares type, card name, price type and amount, plus remaining time for free
            // slots, so an unchanged slot keeps its old instance and subscription.
            DraftCardSaleSlot saleSlot = SaleSlots.FirstOrDefault(s => s.Equals(chestSaleSlot));
            if (saleSlot != null)
            {
                updatedList.Add(saleSlot);
            }
            else
            {
                updatedList.Add(chestSaleSlot);
                chestSaleSlot.Consumed += SaleSlot_Consumed;
            }
        }

        // SaleSlots still holds the previous list here and is replaced only after this method
        // returns. Old slots missing from the new list lose their handler.
        foreach (var chestSaleSlot in SaleSlots)
        {
            var deletionTarget = updatedList.FirstOrDefault(s => s.Equals(chestSaleSlot));
            if (deletionTarget == null)
            {
                chestSaleSlot.Consumed -= SaleSlot_Consumed;
            }
        }

        return updatedList;
    }

    private void SaleSlot_Consumed(DraftCardConsumptionEventArgs draftCardConsumptionEventArgs)
    {
        PutItemToInventory(draftCardConsumptionEventArgs.DraftCardName, draftCardConsumptionEventArgs.DraftCardsAmount);
    }

    private void PutItemToInventory(DraftCardName draftCardName, int draftCardsAmount)
    {
        var draftCardIdentity = new DraftCardIdentity(draftCardName);
        var draftCard = new DraftCard(draftCardIdentity);
        // A fresh identity and item are built for each consumption. The amount is whatever was
        // passed to Consume.
        this.playerInventory.PutItems(draftCard, draftCardsAmount);
    }

    private void OnUpdated()
    {
        Action handler = this.Updated;
        if (handler != null)
        {
            handler();
        }
    }
}
