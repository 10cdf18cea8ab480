namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Represents base parameter expression.
    /// </summary>
    public abstract class ParameterExpression
    {
        /// <summary>
        /// Calculates expression result by specified level.
        /// </summary>
        /// <param name="level">The level.</param>
        /// <returns>Returns expression result by specified level.</returns>
        public abstract double Calculate(int level);

        /// <summary>
        /// Calculates expression result in int by specified level.
        /// </summary>
        /// <param name="level">The level.</param>
        /// <returns>Returns expression result in int by specified level.</returns>
        public abstract int CalculateInt(int level);
    }
}
