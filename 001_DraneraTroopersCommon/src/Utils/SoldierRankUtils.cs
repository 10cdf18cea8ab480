/*
 * Orders SoldierRank values by their underlying numbers, cached once at type load. Next and
 * Previous clamp at the last and first ranks, so calling either at an end returns the rank
 * unchanged. Both step by one on the underlying value, which presumes consecutive values. GetAll
 * hands out the same cached list on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dranera.Troopers.Common.Utils
{
    public static class SoldierRankUtils
    {
        private static readonly IEnumerable<SoldierRank> soldierRankEnumValues = Enum.GetValues(typeof(SoldierRank)).Cast<SoldierRank>().ToList();

        public static SoldierRank First { get { return soldierRankEnumValues.First(); } }

        public static SoldierRank Last { get { return soldierRankEnumValues.Last(); } }

        public static bool IsLast(this SoldierRank source)
        {
            return source == Last;
        }

        public static bool IsFirst(this SoldierRank source)
        {
            return source == First;
        }

        public static SoldierRank Next(this SoldierRank rank)
        {
            if (rank.IsLast())
            {
                return rank;
            }

            return rank + 1;
        }

        public static SoldierRank Previous(this SoldierRank rank)
        {
            if (rank.IsFirst())
            {
                return rank;
            }

            return rank - 1;
        }

        public static IEnumerable<SoldierRank> GetAll()
        {
            return soldierRankEnumValues;
        }
    }
}
