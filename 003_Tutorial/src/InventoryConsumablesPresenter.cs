/*
 * Connects the consumables tab view to a read-only consumables inventory. The constructor
 * subscribes once to the view's selection event and reads the consumable configuration once from a
 * new GameConfigProvider. ShowView passes every stack from the inventory, together with that
 * configuration, to the view, which takes per-item limits from it. Selecting a consumable shows a
 * localized hint in white through the UIHintController singleton.
 */
using System.Collections.Generic;
using Dranera.Troopers.Client.Logic;
using Dranera.Troopers.Common;
using Dranera.Troopers.Localization;
using Dranera.PocketStrike;
using UnityEngine;

public class InventoryConsumablesPresenter
{
    private InventoryConsumablesView view;
    private IInventoryReadAccess<ConsumableItem> consumablesInventory;
    private ConsumableConfiguration consumableConfiguration;

    public InventoryConsumablesPresenter(InventoryConsumablesView view, IInventoryReadAccess<ConsumableItem> consumablesInventory)
    {
        this.view = view;
        this.consumablesInventory = consumablesInventory;
        this.view.ConsumableSelected += View_ConsumableSelected;

        GameConfigProvider gameConfigProvider = new GameConfigProvider();
        this.consumableConfiguration = gameConfigProvider.ConsumableConfiguration;
    }

    public void ShowView()
    {
        // The inventory is read on every ShowView, so calling it again reflects changes made since
        // the last call.
        IEnumerable<InventoryItemStack<ConsumableItem>> itemStacks = this.consumablesInventory.GetItemStacks();
        this.view.ShowConsumables(itemStacks, this.consumableConfiguration);
    }

    private void View_ConsumableSelected(ConsumableItem consumable)
    {
        string message = HintLocUtils.GetConsumableSelectedHint(consumable);
        UIHintController.Instance.ShowHint(message, Constants.Colors.WHITE);
    }
}
