/*
 * Navigates Rarity values in ascending order, cached once. Prev and Next clamp at the first and
 * last values instead of leaving the range. ToChestTier maps a rarity onto the ChestTier scale.
 * The unit steps and the doubling both work on underlying integer values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dranera.Troopers.Common.Utils
{
    public static class RarityUtils
    {
        private static readonly IEnumerable<Rarity> rarityEnumValues = Enum.GetValues(typeof(Rarity)).Cast<Rarity>().ToList();

        public static Rarity First { get { return rarityEnumValues.First(); } }

        public static Rarity Last { get { return rarityEnumValues.Last(); } }

        public static Rarity Prev(this Rarity rarity)
        {
            if (rarity.IsFirst())
            {
                return rarity;
            }

            return rarity - 1;
        }

        public static Rarity Next(this Rarity rarity)
        {
            if (rarity.IsLast())
            {
                return rarity;
            }

            return rarity + 1;
        }

        public static bool IsFirst(this Rarity source)
        {
            return source == First;
        }

        public static bool IsLast(this Rarity source)
        {
            return source == Last;
        }

        public static IEnumerable<Rarity> GetAll()
        {
            return rarityEnumValues;
        }

        /// <summary>
        /// Converts rarity to tier.
        /// </summary>
        /// <remarks>
        /// Tier is 2 * Rarity skipping legendary.
        /// </remarks>
        public static ChestTier ToChestTier(this Rarity rarity)
        {
            // Legendary is the one rarity that does not follow the doubling rule; it goes to
            // SemiLegendary directly.
            if (rarity == Rarity.Legendary)
            {
                return ChestTier.SemiLegendary;
            }

            // A rarity with underlying value 2 gives the ChestTier with value 4; value 0 gives 0.
            return (ChestTier)((int)rarity * 2);
        }
    }
}
