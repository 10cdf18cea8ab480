using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Represents sources of the stat impact as the expressions.
    /// </summary>
    /// <remarks>It's immmutable so it's thread safe.</remarks>
    public sealed class StatImpactExpression
    {
        /// <summary>
        /// Both expressions are required. Unlike StatImpact, each part is a ParameterExpression
        /// rather than a plain number.
        /// </summary>
        public StatImpactExpression(ParameterExpression multiplier, ParameterExpression addition)
        {
            AssertUtils.NotNull(multiplier, "multiplier");
            AssertUtils.NotNull(addition, "addition");

            this.Multiplier = multiplier;
            this.Addition = addition;
        }

        private StatImpactExpression()
        {
        }

        public ParameterExpression Multiplier { get; private set; }

        public ParameterExpression Addition { get; private set; }
    }
}
