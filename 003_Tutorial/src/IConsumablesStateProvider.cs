/*
 * Tracks consumable counts and limits per item name, with use and add methods and a
 * ConsumableItemsChanged event.
 */
using System;

using Dranera.Troopers.Common;

public interface IConsumablesStateProvider
{
    event Action ConsumableItemsChanged;

    int GetConsumablesCount(ConsumableItemName name);

    int GetConsumablesLimit(ConsumableItemName name);

    void UseConsumable(ConsumableItemName name);

    void AddConsumable(ConsumableItemName name);
}
