/*
 * Binary search over a sorted list by a key taken from each element, optionally restricted to a
 * sub-range. It returns the index of a matching element, or the bitwise complement of the index
 * where the value would be inserted, so a negative result means not found.
 */
using System;
using System.Collections.Generic;
using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common
{
    public static class Search
    {
        public static int Binary<TSource, TKey>(IList<TSource> sortedList, Func<TSource, TKey> keySelector, TKey value, IComparer<TKey> comparer)
        {
            // Searches the whole list.
            return Binary(sortedList, 0, sortedList.Count, keySelector, value, comparer);
        }

        public static int Binary<TSource, TKey>(IList<TSource> sortedList, int index, int length, Func<TSource, TKey> keySelector, TKey value, IComparer<TKey> comparer)
        {
            AssertUtils.NotNull(sortedList, "sortedList");
            AssertUtils.NotNull(keySelector, "keySelector");
            AssertUtils.NotNull(comparer, "comparer");
            AssertUtils.IsValidArg(index >= 0, "index", "The index parameter must be positive.");
            AssertUtils.IsValidArg(length >= 0, "length", "The length parameter must be positive.");
            // Index and length must describe a range inside the list; length 0 returns ~index at
            // once.
            AssertUtils.IsValidArg(sortedList.Count - index >= length, "sortedList.Count - index", "The index and length do not denote a valid range in the list.");

            var left = index;
            var right = index + length - 1;
            while (left <= right)
            {
                // Midpoint computed as an offset from left so that left + right cannot overflow.
                var index2 = left + ((right - left) >> 1);
                var cmpRes = comparer.Compare(keySelector(sortedList[index2]), value);
                if (cmpRes == 0)
                {
                    // With duplicate keys, any one of the matching indices may be returned.
                    return index2;
                }

                if (cmpRes < 0)
                {
                    left = index2 + 1;
                }
                else
                {
                    right = index2 - 1;
                }
            }

            // Example: keys [10, 20, 30], searching 25: mid 1 (20 < 25) sets left 2; mid 2 (30 >
            // 25) sets right 1; the loop ends and ~2 = -3 is returned, from which a caller
            // recovers 2 with ~result.
            return ~left;
        }
    }
}
