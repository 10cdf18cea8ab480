/*
 * A purchasable chest slot whose price comes from shop configuration by chest name and tier.
 * Consuming it raises Consumed with the chest to grant, and the base slot can always be consumed.
 */
using System;
using Dranera.Troopers.Common;

public class ChestSaleSlot : IEquatable<ChestSaleSlot>
{
    public ChestSaleSlot(ChestSaleSlotData chestSaleSlotData, ShopConfiguration shopConfiguration)
    {
        ChestName = chestSaleSlotData.ChestName;
        ChestTier = chestSaleSlotData.ChestTier;
        Price = shopConfiguration.GetChestPrice(ChestName, ChestTier);
    }

    public event Action<ChestSaleConsumeEventArgs> Consumed;

    public ChestTier ChestTier
    {
        get;
        private set;
    }

    public ChestName ChestName
    {
        get;
        private set;
    }

    public Price Price
    {
        get;
        private set;
    }

    public virtual bool CanConsume()
    {
        return true;
    }

    public virtual void Consume()
    {
        var args = new ChestSaleConsumeEventArgs(ChestTier, ChestName);
        OnConsumed(args);
    }

    /// <summary>
    /// Value equality used to match slots across updates. The runtime type must match exactly, so a
    /// free slot never equals a plain one, and the price is compared by type and amount.
    /// </summary>
    public virtual bool Equals(ChestSaleSlot other)
    {
        return other != null
            && GetType() == other.GetType()
            && ChestName == other.ChestName
            && ChestTier == other.ChestTier
            && Price.Type == other.Price.Type
            && Price.Amount == other.Price.Amount;
    }

    private void OnConsumed(ChestSaleConsumeEventArgs e)
    {
        var handler = Consumed;
        if (handler != null)
        {
            handler(e);
        }
    }
}
