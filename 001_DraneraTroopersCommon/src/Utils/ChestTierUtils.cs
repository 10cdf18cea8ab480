/*
 * Steps through ChestTier values in declared-value order, caching the values once. Next stops at
 * the last tier. It adds 1 to the underlying value, so it lands on a declared member only where
 * tier values are consecutive.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dranera.Troopers.Common.Utils
{
    public static class ChestTierUtils
    {
        private static readonly List<ChestTier> chestTierEnumValues = Enum.GetValues(typeof(ChestTier)).Cast<ChestTier>().ToList();

        public static ChestTier First { get { return chestTierEnumValues.First(); } }

        public static bool IsLast(this ChestTier source)
        {
            return chestTierEnumValues.Last() == source;
        }

        public static ChestTier Next(this ChestTier chestTier)
        {
            if (chestTier.IsLast())
            {
                return chestTier;
            }

            return chestTier + 1;
        }
    }
}
