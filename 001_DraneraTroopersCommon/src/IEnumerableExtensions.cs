/*
 * Extension methods over sequences: a predicate index search, sums of stat impacts that guard
 * against empty input, and random picks and shuffles. Every method first checks its arguments
 * through AssertUtils. All randomness comes from IRandomService.Range, so a seeded service gives
 * repeatable picks and orders. Several methods enumerate the source more than once (Count, then
 * ElementAt), so the sequence must yield the same items each time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common
{
    public static class IEnumerableExtensions
    {
        public static int FindIndex<T>(this IEnumerable<T> items, Predicate<T> predicate)
        {
            AssertUtils.NotNull(items, "items");
            AssertUtils.NotNull(predicate, "predicate");
            // Zero-based position of the current item; the loop returns at the first match, and -1
            // means no item matched.
            var index = 0;
            foreach (var item in items)
            {
                if (predicate(item))
                {
                    return index;
                }

                index++;
            }

            return -1;
        }

        public static AttackStatsImpact Sum<T>(this IEnumerable<T> source, Func<T, AttackStatsImpact> selector)
        {
            AssertUtils.NotNull(source, "source");
            AssertUtils.NotNull(selector, "selector");

            // The empty check means AttackStatsImpact.Sum is only ever handed a non-empty array;
            // an empty source yields Empty instead.
            if (source.Any())
            {
                return AttackStatsImpact.Sum(source.Select(selector).ToArray());
            }

            return AttackStatsImpact.Empty;
        }

        public static SoldierStatsImpact Sum<T>(this IEnumerable<T> source, Func<T, SoldierStatsImpact> selector)
        {
            AssertUtils.NotNull(source, "source");
            AssertUtils.NotNull(selector, "selector");

            if (source.Any())
            {
                return SoldierStatsImpact.Sum(source.Select(selector).ToArray());
            }

            return SoldierStatsImpact.Empty;
        }

        public static StatImpact Sum<T>(this IEnumerable<T> source, Func<T, StatImpact> selector)
        {
            AssertUtils.NotNull(source, "source");
            AssertUtils.NotNull(selector, "selector");

            if (source.Any())
            {
                return StatImpact.Sum(source.Select(selector).ToArray());
            }

            return StatImpact.Empty;
        }

        public static TSource SelectRandom<TSource>(this IEnumerable<TSource> collection, IRandomService randomService)
        {
            AssertUtils.NotNull(collection, "collection");
            AssertUtils.NotNull(randomService, "randomService");

            // An empty collection skips the draw and returns default(TSource), for example null
            // for reference types.
            var count = collection.Count();
            if (count > 0)
            {
                var index = randomService.Range(0, count);
                return collection.ElementAt(index);
            }

            return default(TSource);
        }

        public static TSource SelectRandom<TSource>(
            this IEnumerable<TSource> collection, 
            Func<TSource, bool> selector, 
            IRandomService randomService)
        {
            AssertUtils.NotNull(collection, "collection");
            AssertUtils.NotNull(selector, "selector");
            AssertUtils.NotNull(randomService, "randomService");

            // The filter is materialized into a list once, so the single-pick overload's Count and
            // ElementAt run on it cheaply. If nothing matches, the result is default(TSource).
            return collection.Where(selector).ToList().SelectRandom(randomService);
        }

        public static IEnumerable<TSource> SelectRandom<TSource>(
            this IEnumerable<TSource> collection, 
            IRandomService randomService, 
            int count)
        {
            AssertUtils.NotNull(collection, "collection");
            AssertUtils.NotNull(randomService, "randomService");
            AssertUtils.IsValidArg(count >= 0, "count");

            var collectionCount = collection.Count();
            // Asking for at least as many items as exist returns the source sequence itself, in
            // its original order, not a random subset or a copy.
            if (count >= collectionCount)
            {
                return collection;
            }

            // Rejection sampling: an index that was already drawn is discarded and redrawn until
            // count distinct indices are found. Results are in draw order.
            var set = new HashSet<int>();
            IList<TSource> source = new List<TSource>();
            while (count > 0)
            {
                var i = randomService.Range(0, collectionCount);
                if (!set.Contains(i))
                {
                    var item = collection.ElementAt(i);
                    source.Add(item);
                    set.Add(i);
                    count--;
                }
            }

            return source;
        }

        public static TSource SelectWeightedRandom<TSource>(
            this IEnumerable<TSource> collection,
            Func<TSource, int> weightSelector,
            IRandomService randomService)
        {
            AssertUtils.NotNull(collection, "collection");
            AssertUtils.NotNull(weightSelector, "weightSelector");
            AssertUtils.NotNull(randomService, "randomService");

            // The walk below subtracts each weight from the drawn value until it falls under one.
            // For example, with weights 2, 3, 5 the total is 10; a draw of 4 passes the first item
            // (4 - 2 = 2), then 2 < 3 picks the second. If no item is reached, default(TSource) is
            // returned.
            var totalWeight = collection.Sum(item => weightSelector(item));
            var randomValue = randomService.Range(0, totalWeight);
            var result = default(TSource);
            foreach (var item in collection)
            {
                if (randomValue < weightSelector(item))
                {
                    result = item;
                    break;
                }
                 
                randomValue = randomValue - weightSelector(item);
            }

            return result;
        }

        public static IEnumerable<TSource> Shuffle<TSource>(this IEnumerable<TSource> collection, IRandomService randomService)
        {
            AssertUtils.NotNull(collection, "collection");
            AssertUtils.NotNull(randomService, "randomService");

            // Works on an array copy, so the source is never reordered.
            var list = collection.ToArray();
            var n = list.Length;
            while (n > 1)
            {
                // Range gets n before the post-decrement and the swap uses n after it. With three
                // items the first pass calls Range(0, 3) and swaps position 2 with the drawn k,
                // then Range(0, 2) for position 1; the loop stops at n == 1.
                var k = randomService.Range(0, n--);
                var value = list[n];
                list[n] = list[k];
                list[k] = value;
            }
            
            return list;
        }
    }
}
