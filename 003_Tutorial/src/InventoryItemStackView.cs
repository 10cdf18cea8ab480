/*
 * Shows an inventory item's icon through the base view, plus a quantity label for a whole stack.
 */
using UnityEngine;

public class InventoryItemStackView : InventoryItemView
{
    [Tooltip("Label showing the quantity of the inventory item.")]
    [SerializeField]
    private UILabel quantityLabel;

    public int ItemsCount
    {
        get; 
        private set;
    }

    public void SetItemStack<T>(InventoryItemStack<T> itemStack) where T : IInventoryItem
    {
        SetItem(itemStack.Item);
        // ItemsCount is stored before SetQuantity because SetQuantity reads it to build the label
        // text.
        ItemsCount = itemStack.Count;
        SetQuantity();
    }

    /// <summary>
    /// Works like the one-argument overload, but the label comes from GetLimitedItemsCountFormatted
    /// using both the stack count and limit.
    /// </summary>
    public void SetItemStack<T>(InventoryItemStack<T> itemStack, int limit) where T : IInventoryItem
    {
        SetItem(itemStack.Item);
        ItemsCount = itemStack.Count;
        SetQuantity(limit);
    }

    public void ResetItemStack()
    {
        ResetItem();
        // The quantity label keeps its last text; only the stored count drops to zero.
        ItemsCount = 0;
    }

    private void SetQuantity()
    {
        quantityLabel.text = InventoryLocUtils.GetItemsCountFormatted(ItemsCount);
    }

    private void SetQuantity(int limitedCount)
    {
        quantityLabel.text = InventoryLocUtils.GetLimitedItemsCountFormatted(ItemsCount, limitedCount);
    }
}
