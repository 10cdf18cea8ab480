/*
 * Keeps items as a list of storage stacks and offers counting, reading, putting and taking. Each
 * public write runs a silent helper and then raises Changed, which the explicit InventoryUpdated
 * event also feeds. Puts are clamped by the injected validator. A put goes into an identical
 * non-empty stack if one exists, else into an emptied one, else into a new stack, so puts keep at
 * most one non-empty stack per identity. When the item is a part, a put can trigger assembly.
 * Stacks emptied by takes stay in the list; only Update rebuilds it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;

public sealed class Inventory : IInventoryAccess<IInventoryItem>
{
    private readonly IInventoryAccessValidator inventoryAccessValidator;
    /// <summary>
    /// Emptied stacks stay here with a null item and are refilled by later puts; queries skip them
    /// by checking IsEmpty first.
    /// </summary>
    private readonly IList<InventoryItemStorageStack> stacks = new List<InventoryItemStorageStack>();

    public Inventory(IInventoryAccessValidator inventoryAccessValidator)
    {
        this.inventoryAccessValidator = inventoryAccessValidator;
    }

    /// <summary>
    /// Subscribing through the interface adds the handler to Changed, so both events share one
    /// invocation list.
    /// </summary>
    event Action IInventoryReadAccess<IInventoryItem>.InventoryUpdated
    {
        add { Changed += value; }
        remove { Changed -= value; }
    }

    public event Action Changed;

    public bool HasItems
    {
        get
        {
            // Stacks with a count of zero are skipped, since emptied stacks remain in the list.
            foreach (InventoryItemStorageStack stack in stacks)
            {
                if (stack.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

    }

    public int ItemsCount
    {
        get
        {
            int itemsCount = 0;
            foreach (InventoryItemStorageStack stack in stacks)
            {
                itemsCount += stack.Count;
            }

            return itemsCount;
        }
    }

    public void Update(InventoryData inventoryData)
    {
        AssertUtils.NotNull(inventoryData, "inventoryData");

        // The list is replaced rather than merged. Counts come straight from the data, with none
        // of the validator clamp or part assembly that puts apply.
        stacks.Clear();
        foreach (Dranera.Troopers.Common.InventoryItemIdentityStack stack in inventoryData.SlotItems)
        {
            Dranera.Troopers.Common.IInventoryItemIdentity itemIdentity = stack.ItemIdentity;
            // The duplicate check only sees non-empty stacks already added, because GetItemStack
            // skips empty ones; two slots of one identity with nonzero counts throw.
            if (HasStackOfItems(itemIdentity))
            {
                throw new InvalidOperationException(string.Format("Can't update inventory. InventoryData has duplicated slots. Item identity {0}", itemIdentity.GetType()));
            }

            InventoryItemStorageStack itemStack = CreateItemsStack(itemIdentity.ToItem(), stack.ItemsCount);
            stacks.Add(itemStack);
        }

        OnChanged();
    }

    public int GetCount(Predicate<IInventoryItem> match)
    {
        IEnumerable<InventoryItemStack<IInventoryItem>> stacksToTake = GetItemStacks(match);
        int itemsCount = 0;
        foreach (InventoryItemStack<IInventoryItem> stack in stacksToTake)
        {
            itemsCount += stack.Count;
        }

        return itemsCount;
    }

    public IEnumerable<InventoryItemStack<IInventoryItem>> GetItemStacks()
    {
        // Results are lazy: stacks are filtered and copied into new InventoryItemStack objects
        // when enumerated, so they show the inventory at that moment. Changing the inventory
        // during enumeration makes the list enumerator throw.
        IEnumerable<InventoryItemStorageStack> stacksToTake = GetItemStorageStacks(stack => !stack.IsEmpty);
        return stacksToTake.Select(i => i.ToItemStack<IInventoryItem>());
    }

    public IEnumerable<InventoryItemStack<IInventoryItem>> GetItemStacks(Predicate<IInventoryItem> match)
    {
        // IsEmpty is tested first, so match is never called with the null item of an emptied
        // stack.
        IEnumerable<InventoryItemStorageStack> stacksToTake = GetItemStorageStacks(stack => !stack.IsEmpty && match(stack.Item));
        return stacksToTake.Select(i => i.ToItemStack<IInventoryItem>());
    }

    public void PutItem(IInventoryItem inventoryItem)
    {
        AssertUtils.NotNull(inventoryItem, "inventoryItem");

        PutItemsSilently(inventoryItem, 1);
        OnChanged();
    }

    public void PutItems(IInventoryItem inventoryItem, int itemsCount)
    {
        AssertUtils.NotNull(inventoryItem, "inventoryItem");
        // Counts of zero or less are rejected here; the single-item and collection overloads pass
        // 1 per item.
        AssertUtils.IsValidArg(itemsCount > 0, "itemsCount");

        PutItemsSilently(inventoryItem, itemsCount);
        OnChanged();
    }

    public void PutItems(IEnumerable<IInventoryItem> inventoryItems)
    {
        AssertUtils.NotNull(inventoryItems, "inventoryItem");

        // Items go in one at a time, so clamping and assembly are checked per item. Apart from
        // assemblies, Changed fires once at the end.
        foreach (IInventoryItem inventoryItem in inventoryItems)
        {
            PutItemsSilently(inventoryItem, 1);
        }

        OnChanged();
    }

    public void PutItems(IEnumerable<Dranera.Troopers.Common.InventoryItemIdentityStack> itemStacks)
    {
        foreach (Dranera.Troopers.Common.InventoryItemIdentityStack stack in itemStacks)
        {
            // Each identity becomes an item object first, so an unknown identity type makes ToItem
            // throw before that stack adds anything.
            IInventoryItem inventoryItem = stack.ItemIdentity.ToItem();
            PutItemsSilently(inventoryItem, stack.ItemsCount);
        }

        OnChanged();
    }

    public void PutItems<T>(IEnumerable<InventoryItemStack<T>> itemStacks) where T : IInventoryItem
    {
        AssertUtils.NotNull(itemStacks, "itemStacks");

        foreach (InventoryItemStack<T> stack in itemStacks)
        {
            PutItemsSilently(stack.Item, stack.Count);
        }

        OnChanged();
    }

    public void TakeItem(IInventoryItem inventoryItem)
    {
        AssertUtils.NotNull(inventoryItem, "inventoryItem");

        // Takes look items up by identity, so any item object with an identical identity removes
        // from the same stack.
        TakeItemsSilently(inventoryItem.Identity, 1);
        OnChanged();
    }

    public void TakeItems(IInventoryItem inventoryItem, int itemsCount)
    {
        AssertUtils.NotNull(inventoryItem, "inventoryItem");
        AssertUtils.IsValidArg(itemsCount > 0, "itemsCount");

        TakeItemsSilently(inventoryItem.Identity, itemsCount);
        OnChanged();
    }

    public void TakeItems(IEnumerable<IInventoryItem> inventoryItems)
    {
        AssertUtils.NotNull(inventoryItems, "inventoryItems");

        foreach (IInventoryItem inventoryItem in inventoryItems)
        {
            TakeItemsSilently(inventoryItem.Identity, 1);
        }

        OnChanged();
    }

    public void TakeItems<T>(IEnumerable<InventoryItemStack<T>> itemStacks) where T : IInventoryItem
    {
        AssertUtils.NotNull(itemStacks, "itemStacks");

        foreach (InventoryItemStack<T> stack in itemStacks)
        {
            TakeItemsSilently(stack.Item.Identity, stack.Count);
        }

        OnChanged();
    }

    private IEnumerable<InventoryItemStorageStack> GetItemStorageStacks(Predicate<InventoryItemStorageStack> match)
    {
        return stacks.Where(stack => match(stack));
    }

    private InventoryItemStorageStack CreateItemsStack(IInventoryItem item, int itemsCount)
    {
        return new InventoryItemStorageStack(item, itemsCount);
    }

    private InventoryItemStorageStack GetFirstEmptyItemStack()
    {
        return stacks.FirstOrDefault(itemStack => itemStack.IsEmpty);
    }

    private InventoryItemStorageStack GetItemStack(Dranera.Troopers.Common.IInventoryItemIdentity itemIdentity)
    {
        // IsEmpty must be checked before Item, because an emptied stack's Item is null.
        return stacks.FirstOrDefault(itemStack => !itemStack.IsEmpty && itemStack.Item.Identity.IsIdentical(itemIdentity));
    }

    private void PutItemsSilently(IInventoryItem item, int count)
    {
        // The clamp can return zero or less, for example when the validator cap is already
        // reached. Then nothing is added, but the part check below still runs.
        int clampedCount = ClampPutItemsCount(item, count);
        if (clampedCount > 0)
        {
            // Lookup order: first a non-empty stack of an identical item, then the first emptied
            // stack, and last a new stack appended at the end.
            InventoryItemStorageStack itemStack = GetItemStack(item.Identity);
            if (itemStack == null)
            {
                itemStack = GetFirstEmptyItemStack();
                if (itemStack == null)
                {
                    InventoryItemStorageStack newItemStack = CreateItemsStack(item, clampedCount);
                    this.stacks.Add(newItemStack);
                }
                else
                {
                    itemStack.Push(item, clampedCount);
                }
            }
            else
            {
                itemStack.Push(item, clampedCount);
            }
        }

        if (item is IInventoryItemPart)
        {
            HandleItemPart(item);
        }
    }

    private void HandleItemPart(IInventoryItem inventoryItem)
    {
        IInventoryItemPart inventoryItemPart = (IInventoryItemPart)inventoryItem;
        int assembleItemsCount = inventoryItemPart.AssembleItemsCount;
        // A threshold of zero or less throws, so assembly can never fire on every put.
        if (assembleItemsCount <= 0)
        {
            throw new InvalidOperationException("Assemble value of part of items should be more than 0.");
        }

        // Assembly happens at most once per put. With a threshold of 5, holding 4 and putting 1
        // gives 5, so all 5 are taken and one assembled item is put. Putting 12 onto 0 takes 5 and
        // leaves 7.
        if (HasManyItems(inventoryItem.Identity, assembleItemsCount))
        {
            // These are the public methods, so each raises Changed itself. The assembled item
            // takes the full put path, including clamping and its own part check.
            TakeItems(inventoryItem, assembleItemsCount);
            PutItem(inventoryItemPart.Assemble());
        }
    }

    private void TakeItemsSilently(IInventoryItemIdentity itemIdentity, int takeCount)
    {
        // An identity with no non-empty stack is ignored without error.
        InventoryItemStorageStack itemStack = GetItemStack(itemIdentity);
        if (itemStack != null)
        {
            for (int i = 0; i < takeCount; i++)
            {
                // Taking more than the stack holds stops at zero instead of throwing from Pop:
                // taking 5 from a stack of 3 leaves it empty.
                if (itemStack.IsEmpty)
                {
                    break;
                }

                itemStack.Pop();
            }
        }
    }

    private bool HasStackOfItems(IInventoryItemIdentity itemIdentity)
    {
        return GetItemStack(itemIdentity) != null;
    }

    private bool HasManyItems(IInventoryItemIdentity itemIdentity, int count)
    {
        InventoryItemStorageStack itemStack = GetItemStack(itemIdentity);
        return itemStack == null ? false : !(itemStack.Count < count);
    }

    /// <summary>
    /// Checks inventory constraints and does clamp of items count to put.
    /// </summary>
    /// <param name="item">The item to put.</param>
    /// <param name="putCount">Number of items to put.</param>
    /// <returns>Clamped number of item to put.</returns>
    private int ClampPutItemsCount(IInventoryItem item, int putCount)
    {
        // Sums every non-empty stack identical to item, lets the validator cap the would-be total,
        // and returns the difference as the number that may be added. Example: 3 held, 4 to put,
        // cap 5 gives a clamp of 5, so 2 are added.
        int currentItemsCount = this.GetCount(i => i.IsIdentical(item));
        int clampedItemsCount = inventoryAccessValidator.ClampCount(item.Identity, putCount + currentItemsCount);

        return clampedItemsCount - currentItemsCount;
    }

    private void OnChanged()
    {
        // Copying the delegate to a local makes the null check and the call use the same value
        // even if handlers change in between.
        Action action = Changed;
        if (action != null)
        {
            action();
        }
    }
}
