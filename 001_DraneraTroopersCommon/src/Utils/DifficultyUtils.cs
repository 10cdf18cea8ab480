/*
 * Walks Difficulty values in ascending value order from a list cached once at type load. Next
 * stays put at the last difficulty instead of running past it. It adds 1 to the underlying value,
 * so the values are expected to be consecutive.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dranera.Troopers.Common.Simulation;

namespace Dranera.Troopers.Common.Utils
{
    public static class DifficultyUtils
    {
        private static readonly IEnumerable<Difficulty> difficultyEnumValues = Enum.GetValues(typeof(Difficulty)).Cast<Difficulty>().ToList();

        public static Difficulty First { get { return difficultyEnumValues.First(); } }

        public static Difficulty Last { get { return difficultyEnumValues.Last(); } }

        public static bool IsLast(this Difficulty source)
        {
            return source == Last;
        }

        public static Difficulty Next(this Difficulty difficulty)
        {
            if (difficulty.IsLast())
            {
                return difficulty;
            }
            
            return difficulty + 1;
        }

        public static IEnumerable<Difficulty> GetAll()
        {
            // Returns the same cached list on each call, typed as IEnumerable.
            return difficultyEnumValues;
        }
    }
}
