// Stand-in for NGUI: BetterList<T>, a growable list with a public size.
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A list: add, clear, the count as size, and enumeration of the items in order.
/// </summary>
public class BetterList<T> : IEnumerable<T>
{
    private readonly List<T> items = new List<T>();

    public int size
    {
        get { return items.Count; }
    }

    public void Add(T item)
    {
        items.Add(item);
    }

    public void Clear()
    {
        items.Clear();
    }

    public IEnumerator<T> GetEnumerator()
    {
        return items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
