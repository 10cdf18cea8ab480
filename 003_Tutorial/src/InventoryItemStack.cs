/// <summary>
/// Plain item-and-count pair used for snapshots and batch puts and takes; Count is settable, while
/// Item is fixed after construction.
/// </summary>
public class InventoryItemStack<T> where T : IInventoryItem
{
    public InventoryItemStack(T item, int count)
    {
        Item = item;
        Count = count;
    }

    public int Count { get; set; }

    public T Item { get; private set; }

    /// <Summary>
    /// Text representation.
    /// </Summary>
    public override string ToString()
    {
        return string.Format("Stack {0} - {1}", Item, Count);
    }
}
