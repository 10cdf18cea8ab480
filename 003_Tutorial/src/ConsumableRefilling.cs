using System;
using Dranera.Troopers.Common;

/// <summary>
/// Buys a consumable that has run out, for gold at the shop's price, into the consumables that a
/// battle squad draws on.
/// </summary>
public sealed class ConsumableRefilling : IConsumableRefilling
{
    private readonly IConsumablesStateProvider consumablesStateProvider;
    private readonly GameConfigProvider configProvider = new GameConfigProvider();

    public ConsumableRefilling(IConsumablesStateProvider consumablesStateProvider)
    {
        AssertUtils.NotNull(consumablesStateProvider, "consumablesStateProvider");

        this.consumablesStateProvider = consumablesStateProvider;
    }

    public bool IsRefillNeeded(ConsumableItemName consumableItemName)
    {
        return consumablesStateProvider.GetConsumablesCount(consumableItemName) == 0;
    }

    public int GetRefillPriceGold(ConsumableItemName consumableItemName)
    {
        return configProvider.ShopConfiguration.GetConsumableItemPriceGold(consumableItemName);
    }

    public void AddConsumableItem(ConsumableItemName consumableItemName)
    {
        consumablesStateProvider.AddConsumable(consumableItemName);
    }

    /// <summary>
    /// Buys one item; onComplete runs once it is bought. Without the gold for it the player is
    /// offered to get some.
    /// </summary>
    public void RefillConsumable(ConsumableItemName consumableItemName, Action onComplete)
    {
        var product = GameContext.Game.Shop.GetRefillConsumableAcquiringProduct(this, consumableItemName);
        if (!product.CanAcquire())
        {
            PopupManager.ShowCannotCoverPriceDialog(product.Price);
            return;
        }

        new ProductAcquiringBinding(product, onComplete).Execute();
    }
}
