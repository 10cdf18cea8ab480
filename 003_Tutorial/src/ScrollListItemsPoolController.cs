/*
 * First-in, first-out pool seeded with the given items; GetItem returns default(T) when empty, and
 * PushItem accepts any item, so the pool can grow.
 */
using System.Collections.Generic;

public class ScrollListItemsPoolController<T>
{
    private readonly Queue<T> pool;

    public ScrollListItemsPoolController(T[] items)
    {
        pool = new Queue<T>();
        foreach (T item in items)
        {
            pool.Enqueue(item);
        }
    }

    public T GetItem()
    {
        return pool.Count > 0 ? pool.Dequeue() : default(T);
    }

    public void PushItem(T item)
    {
        pool.Enqueue(item);
    }
}
