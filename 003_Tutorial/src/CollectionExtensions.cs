using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Helpers over collections.
/// </summary>
public static class CollectionExtensions
{
    private static readonly System.Random random = new System.Random();

    /// <summary>
    /// A random item of the list, or the default value when the list is empty.
    /// </summary>
    public static T Random<T>(this IList<T> list)
    {
        AssertUtils.NotNull(list, "list");
        return list.Count == 0 ? default(T) : list[random.Next(list.Count)];
    }

    /// <summary>
    /// Puts the list's items in a random order, in place.
    /// </summary>
    public static void Shuffle<T>(this IList<T> list)
    {
        AssertUtils.NotNull(list, "list");
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = random.Next(i + 1);
            T item = list[i];
            list[i] = list[j];
            list[j] = item;
        }
    }

    /// <summary>
    /// The items sorted by the comparison; items that compare equal keep their order.
    /// </summary>
    public static IEnumerable<T> OrderBy<T>(this IEnumerable<T> source, Comparison<T> comparison)
    {
        AssertUtils.NotNull(source, "source");
        AssertUtils.NotNull(comparison, "comparison");
        return Enumerable.OrderBy(source, item => item, Comparer<T>.Create(comparison));
    }

    /// <summary>
    /// Exchanges the items at the two indexes, in place.
    /// </summary>
    public static void Swap<T>(this IList<T> list, int firstIndex, int secondIndex)
    {
        AssertUtils.NotNull(list, "list");
        T item = list[firstIndex];
        list[firstIndex] = list[secondIndex];
        list[secondIndex] = item;
    }

    /// <summary>
    /// Whether both hold the same items as often, in any order.
    /// </summary>
    public static bool IsSameCollection<T>(this IEnumerable<T> first, IEnumerable<T> second)
    {
        AssertUtils.NotNull(first, "first");
        AssertUtils.NotNull(second, "second");
        List<T> unmatched = second.ToList();
        foreach (T item in first)
        {
            if (!unmatched.Remove(item))
            {
                return false;
            }
        }
        return unmatched.Count == 0;
    }

    /// <summary>
    /// Whether both hold the same distinct items, in any order.
    /// </summary>
    public static bool IsSameSet<T>(this IEnumerable<T> first, IEnumerable<T> second)
    {
        AssertUtils.NotNull(first, "first");
        AssertUtils.NotNull(second, "second");
        return new HashSet<T>(first).SetEquals(second);
    }

    /// <summary>
    /// The first items of the list, up to the length; the rest of its end is left out.
    /// </summary>
    public static IEnumerable<T> TrimEnd<T>(this IList<T> list, int length)
    {
        AssertUtils.NotNull(list, "list");
        return list.Take(length);
    }

    /// <summary>
    /// Copies every pair of the source into the dictionary, replacing the values of keys it has.
    /// </summary>
    public static void AddAllKVPFrom<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IDictionary<TKey, TValue> source)
    {
        AssertUtils.NotNull(dictionary, "dictionary");
        AssertUtils.NotNull(source, "source");
        foreach (KeyValuePair<TKey, TValue> pair in source)
        {
            dictionary[pair.Key] = pair.Value;
        }
    }
}
