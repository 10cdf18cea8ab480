using System;

/// <summary>
/// Mutable stack for one identity at a time. When Count reaches zero, Item becomes null and the
/// stack can take any item.
/// </summary>
public class InventoryItemStorageStack
{
    public InventoryItemStorageStack(IInventoryItem item, int count)
    {
        AssertUtils.NotNull(item, "item");
        Item = item;
        Count = count;
    }

    /// <summary>
    /// Never goes below zero through Pop. Push and the constructor do not check the count they
    /// receive.
    /// </summary>
    public int Count { get; private set; }

    public IInventoryItem Item { get; private set; }

    public bool IsEmpty
    {
        get { return Count == 0; }
    }

    /// <summary>
    /// Pushes the stack's item. Count of stack's item will be increment by pushed number.
    /// </summary>
    /// <param name="item">The item to push.</param>
    /// <param name="count">The number of item to push.</param>
    public virtual void Push(IInventoryItem item, int count)
    {
        AssertUtils.NotNull(item, "item");

        // An empty stack takes the pushed item as its new identity.
        if (IsEmpty)
        {
            Item = item;
            Count += count;
        }
        else if (Item.IsIdentical(item))
        {
            Count += count;
        }
        else
        {
            // Pushing a different identity onto a non-empty stack throws.
            throw new InvalidOperationException("Only matched item can be pushed.");
        }
    }

    /// <summary>
    /// Pops item from latest stack. Number of items will decrement by one.
    /// </summary>
    /// <exception cref="InvalidOperationException">If the stack is empty.</exception>
    /// <returns>The stack's item.</returns>
    public IInventoryItem Pop()
    {
        if (!IsEmpty)
        {
            IInventoryItem item = Item;
            Count--;
            // The item reference is cleared on reaching zero so an empty stack never reports a
            // stale item.
            if (IsEmpty)
            {
                Item = null;
            }

            return item;
        }

        throw new InvalidOperationException("The stack is empty.");
    }

    /// <summary>
    /// Throws on a type mismatch. On an empty stack Item is null, so the check fails and
    /// Item.GetType() throws NullReferenceException.
    /// </summary>
    public virtual InventoryItemStack<TItem> ToItemStack<TItem>() where TItem : IInventoryItem
    {
        if (Item is TItem)
        {
            return new InventoryItemStack<TItem>((TItem)Item, Count);
        }

        string message = string.Format("Provided type {0} does not correspond to the type of items stored in stack {1}", typeof(TItem).Name, Item.GetType().Name);
        throw new InvalidOperationException(message);
    }
}
