/*
 * A stat impact that also carries a health value. The statValue argument becomes the base Amount.
 */
namespace Dranera.Troopers.Common.Simulation
{
    public class MaxHealthBuffImpact : BuffStatImpact
    {
        public MaxHealthBuffImpact(BuffStat buffStat, double statValue, BuffType buffType, double healthValue)
            : base(buffStat, statValue, buffType)
        {
            HealthValue = healthValue;
        }

        protected MaxHealthBuffImpact()
        {
        }

        public double HealthValue { get; private set; }

        /// <summary>
        /// Appends the health value in parentheses, so "X: 10" becomes "X: 10 (150)".
        /// </summary>
        public override string ToString()
        {
            return base.ToString() + string.Format(" ({0})", this.HealthValue);
        }
    }
}
