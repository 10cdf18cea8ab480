using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Dranera.Troopers.Common.Utils
{
    public static class ListUtils
    {
        /// <summary>
        /// Searches a range of elements in a sorted System.Collections.Generic.List&lt;T
        /// &gt; for an element using the default comparer and returnes that element or next
        /// greater element if no exact item found.
        /// </summary>
        /// <param name="sortedList">
        /// The sorted list to search.
        /// </param>
        /// <param name="keySelector">
        /// Function to specify key value of each item.
        /// </param>
        /// <param name="searchElement">
        /// The object to locate. The value can be null.
        /// </param>
        /// <returns>
        /// The item matching the extected key or next larger item that found.
        /// </returns>
        /// <remarks>
        /// <para>
        /// This method performs a binary search; therefore, this method assumes
        /// that the List&lt;T&gt; is already sorted.Because List&lt;T&gt; can
        /// have multiple identical items,it is possible that searchElement might appear
        /// more than once in the section; but this method returns no information about
        /// multiple identical elements.
        /// </para>
        /// <para> If the List&lt;T&gt; does not contain the specified value, the
        /// method returns a next greater element item.</para>
        /// </remarks>
        public static TSource SearchExactOrLarger<TSource, TKey>(this IList<TSource> sortedList, Func<TSource, TKey> keySelector, TKey searchElement)
        {
            return SearchExactOrLarger(sortedList, keySelector, searchElement, Comparer<TKey>.Default);
        }

        /// <summary>
        /// The list must be sorted by keySelector under this same comparer, or the binary search
        /// lands on arbitrary positions.
        /// </summary>
        public static TSource SearchExactOrLarger<TSource, TKey>(this IList<TSource> sortedList, Func<TSource, TKey> keySelector, TKey searchElement, IComparer<TKey> comparer)
        {
            var index = sortedList.IndexOfExactOrLarger(keySelector, searchElement, comparer);
            // Count means every key is smaller than searchElement, or the list is empty, so there
            // is no larger item to return.
            if (index == sortedList.Count)
            {
                throw new InvalidOperationException(string.Format("Could not find exact or larger element in the list of {0} instances", typeof(TSource).Name));
            }

            return sortedList[index];
        }

        public static int IndexOfExactOrLarger<TSource, TKey>(this IList<TSource> sortedList, Func<TSource, TKey> keySelector, TKey searchElement)
        {
            return IndexOfExactOrLarger(sortedList, keySelector, searchElement, Comparer<TKey>.Default);
        }

        /// <summary>
        /// A negative Binary result is read as the complement of the insertion point. Example: with
        /// keys 10, 20, 30, searching 25 yields ~2, so index 2 (key 30). Searching 35 yields 3,
        /// which equals Count.
        /// </summary>
        public static int IndexOfExactOrLarger<TSource, TKey>(this IList<TSource> sortedList, Func<TSource, TKey> keySelector, TKey searchElement, IComparer<TKey> comparer)
        {
            AssertUtils.NotNull(sortedList, "sortedList");
            AssertUtils.NotNull(keySelector, "keySelector");
            AssertUtils.NotNull(comparer, "comparer");

            var index = Search.Binary(sortedList, keySelector, searchElement, comparer);
            if (index < 0)
            {
                index = ~index;
            }

            return index;
        }

        public static TSource SearchExactOrSmaller<TSource, TKey>(this IList<TSource> sortedList, Func<TSource, TKey> keySelector, TKey searchElement)
        {
            return SearchExactOrSmaller(sortedList, keySelector, searchElement, Comparer<TKey>.Default);
        }

        public static TSource SearchExactOrSmaller<TSource, TKey>(this IList<TSource> sortedList, Func<TSource, TKey> keySelector, TKey searchElement, IComparer<TKey> comparer)
        {
            var index = sortedList.IndexOfExactOrSmaller(keySelector, searchElement, comparer);
            // -1 means every key is larger than searchElement, or the list is empty.
            if (index == -1)
            {
                throw new InvalidOperationException(string.Format("Could not find exact or smaller element in the list of {0} instances", typeof(TSource).Name));
            }

            return sortedList[index];
        }

        public static int IndexOfExactOrSmaller<TSource, TKey>(this IList<TSource> sortedList, Func<TSource, TKey> keySelector, TKey searchElement)
        {
            return IndexOfExactOrSmaller(sortedList, keySelector, searchElement, Comparer<TKey>.Default);
        }

        /// <summary>
        /// Uses the same search but steps one below the insertion point. With keys 10, 20, 30,
        /// searching 25 gives index 1 (key 20) and searching 5 gives -1.
        /// </summary>
        public static int IndexOfExactOrSmaller<TSource, TKey>(this IList<TSource> sortedList, Func<TSource, TKey> keySelector, TKey searchElement, IComparer<TKey> comparer)
        {
            AssertUtils.NotNull(sortedList, "sortedList");
            AssertUtils.NotNull(keySelector, "keySelector");
            AssertUtils.NotNull(comparer, "comparer");

            var index = Search.Binary(sortedList, keySelector, searchElement, comparer);
            if (index < 0)
            {
                index = ~index - 1;
            }

            return index;
        }
    }
}
