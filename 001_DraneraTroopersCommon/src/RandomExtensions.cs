/*
 * Helpers over System.Random for ranged values and probability checks.
 */
using System;

namespace Dranera.Troopers.Common
{
    public static class RandomExtensions
    {
        /// <summary>
        /// The upper bound is exclusive, as with Random.Next: Range(0, 100) yields 0 to 99.
        /// </summary>
        public static int Range(this Random random, int minValue, int maxValue)
        {
            return random.Next(minValue, maxValue);
        }

        public static double Range(this Random random, double minValue, double maxValue)
        {
            var seed = random.NextDouble();
            // Scales a [0, 1) seed: min 2, max 5, seed 0.5 gives 3.5.
            return minValue + (seed * (maxValue - minValue));
        }

        public static bool CheckChance(this Random random, double chance)
        {
            return chance > random.Range(0d, 1.0);
        }

        public static bool CheckChanceInPercents(this Random random, int chance)
        {
            // Chance 30 beats 30 of the values 0..99, so it passes 30% of the time; 100 always
            // passes, 0 never.
            return chance > random.Range(0, 100);
        }
    }
}
