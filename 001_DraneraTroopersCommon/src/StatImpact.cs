/*
 * Immutable stat modifier applied as Multiplier * (stat + Addition), so Empty (1, 0) leaves a stat
 * unchanged. Sum composes impacts by multiplying multipliers and adding additions, and Subtract
 * undoes one of those compositions.
 */
using System;

namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Represents a source of stat impact.
    /// </summary>
    /// <remarks>It's immmutable so it's thread safe.</remarks>
    public sealed class StatImpact
    {
        /// <summary>
        /// Multiplier 1 and addition 0: the identity impact.
        /// </summary>
        private static readonly StatImpact emptyStatImpact = new StatImpact(1, 0);

        public StatImpact(double multiplier, double addition)
        {
            this.Multiplier = multiplier;
            this.Addition = addition;
        }

        private StatImpact()
        {
        }

        public static StatImpact Empty
        {
            get
            {
                return emptyStatImpact;
            }
        }

        /// <summary>
        /// Example: (2, 5) and (1.5, 3) sum to (3, 8), which turns 10 into 3 * 18 = 54; no
        /// arguments give the values of Empty.
        /// </summary>
        public static StatImpact Sum(params StatImpact[] statsImpacts)
        {
            var totalMultiplier = Empty.Multiplier;
            var totalAddition = Empty.Addition;

            foreach (var item in statsImpacts)
            {
                totalMultiplier *= item.Multiplier;
                totalAddition += item.Addition;
            }
            return new StatImpact(totalMultiplier, totalAddition);
        }

        public static StatImpact Subtract(StatImpact minuend, StatImpact subtrahend)
        {
            // Inverse of Sum: Subtract(Sum(a, b), b) gives a's multiplier and addition back, up to
            // floating-point rounding; a zero multiplier in subtrahend gives infinity or NaN under
            // double division.
            return new StatImpact(minuend.Multiplier / subtrahend.Multiplier, minuend.Addition - subtrahend.Addition);
        }

        public double Multiplier { get; private set; }

        public double Addition { get; private set; }

        public bool IsEmpty
        {
            get
            {
                // Exact double comparison against 1 and 0.
                return this.Addition == Empty.Addition && this.Multiplier == Empty.Multiplier;
            }
        }

        public double Apply(double stat)
        {
            return this.Multiplier * (stat + this.Addition);
        }

        public int Apply(int stat)
        {
            // Math.Round defaults to rounding half to even, so 2.5 becomes 2 and 3.5 becomes 4.
            return (int)Math.Round(this.Apply((double)stat));
        }
    }
}
