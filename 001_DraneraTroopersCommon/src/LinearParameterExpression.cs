using System;

namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Represents linear parameter expression.
    /// </summary>
    public sealed class LinearParameterExpression : ParameterExpression
    {
        /// <summary>
        /// Initializes a new instance of <see cref="LinearParameterExpression"/> class.
        /// </summary>
        /// <param name="base">The value when level is zero.</param>
        /// <param name="slope">The slope of the parameter expression.</param>
        public LinearParameterExpression(double @base, double slope)
        {   
            Base = @base;
            Slope = slope;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="LinearParameterExpression"/> class.
        /// </summary>
        private LinearParameterExpression()
        {
        }

        /// <summary>
        /// Gets the value when level is zero.
        /// </summary>
        public double Base { get; private set; }

        /// <summary>
        /// Gets the slope of the parameter expression.
        /// </summary>
        public double Slope { get; private set; }

        /// <inheritdoc />
        public override double Calculate(int level)
        {
            // The value grows by Slope for each level, starting from Base. For example, base 10
            // and slope 2.5 give 10 at level 0 and 35 at level 10.
            return (Slope * level) + Base;
        }

        /// <inheritdoc />
        public override int CalculateInt(int level)
        {
            // Math.Round with no mode rounds halves to the nearest even number: 2.5 becomes 2 and
            // 3.5 becomes 4.
            return (int)Math.Round(Calculate(level));
        }
    }
}
