/*
 * Adapts System.Random to IRandomService. The seed is kept so that Seed can report it, and a
 * service built with a known seed replays the same numbers. The parameterless constructor seeds
 * from Environment.TickCount. Each member forwards to the same-named extension method on Random.
 */
using System;

namespace Dranera.Troopers.Common
{
    public sealed class DefaultRandomService : IRandomService
    {
        /// <summary>
        /// Kept separately because System.Random does not expose the seed it was built with.
        /// </summary>
        private readonly int seed;
        private readonly Random random;

        public DefaultRandomService()
            : this(Environment.TickCount)
        {
        }

        public DefaultRandomService(int seed)
        {
            this.seed = seed;
            random = new Random(seed);
        }

        public int Seed { get { return seed; } }

        public int Range(int minValue, int maxValue)
        {
            return random.Range(minValue, maxValue);
        }

        public double Range(double minValue, double maxValue)
        {
            return random.Range(minValue, maxValue);
        }

        public bool CheckChance(double chance)
        {
            return random.CheckChance(chance);
        }

        public bool CheckChanceInPercents(int chance)
        {
            return random.CheckChanceInPercents(chance);
        }
    }
}
