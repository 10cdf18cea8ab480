/*
 * Converts squad slot indexes into arena fighting indexes, shifting a squad that is shallower than
 * the arena depth toward the middle.
 */
using System.Collections.Generic;
using System.Linq;

using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common.Simulation
{
    public static class DispositionUtils
    {
        /// <summary>
        /// Only squadIndex &gt;= capacity is rejected. With a depth of 5 and a capacity of 3 the
        /// offset is (5 - 3) / 2 = 1, so slot 0 maps to 1 and slot 2 maps to 3. Integer division
        /// drops halves, and a capacity at or above the depth keeps the index unchanged.
        /// </summary>
        public static int ConvertToFightingIndex(int squadIndex, int capacity)
        {
            AssertUtils.IsValidArg(squadIndex < capacity, "squadIndex");

            return capacity < Constants.DefaultArenaDepth ?
                squadIndex + (Constants.DefaultArenaDepth - capacity) / 2 :
                squadIndex;
        }

        /// <summary>
        /// Converts the keys and keeps the values. ToList runs the conversion, and its argument
        /// checks, at call time instead of on later enumeration.
        /// </summary>
        public static IEnumerable<KeyValuePair<int, int>> ToFightingIndexSetup(
            this IEnumerable<KeyValuePair<int, int>> squadSetup, int capacity)
        {
            AssertUtils.NotNull(squadSetup, "squadSetup");

            return squadSetup.Select(
                item =>
                new KeyValuePair<int, int>(
                    DispositionUtils.ConvertToFightingIndex(item.Key, capacity), item.Value)).ToList();
        }
    }
}
