/*
 * Refilling per consumable item: whether a refill is needed, its price in gold, adding an item,
 * and a refill that reports back through an onComplete callback.
 */
using System;

using Dranera.Troopers.Common;

public interface IConsumableRefilling
{
    bool IsRefillNeeded(ConsumableItemName consumableItemName);

    int GetRefillPriceGold(ConsumableItemName consumableItemName);
    
    void AddConsumableItem(ConsumableItemName consumableItemName);

    void RefillConsumable(ConsumableItemName consumableItemName, Action onComplete);
}
