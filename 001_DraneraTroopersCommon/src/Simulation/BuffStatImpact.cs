/*
 * Describes a change to one stat by a signed amount, tagged with a buff type.
 */
namespace Dranera.Troopers.Common.Simulation
{
    public class BuffStatImpact
    {
        public BuffStatImpact(BuffStat buffStat, double amount, BuffType buffType)
        {
            this.BuffStat = buffStat;
            this.Amount = amount;
            this.BuffType = buffType;
        }

        protected BuffStatImpact()
        {
        }

        public double Amount { get; private set; }

        public BuffStat BuffStat { get; private set; }

        public BuffType BuffType { get; private set; }

        /// <summary>
        /// A zero Amount yields false, the same as a negative one.
        /// </summary>
        public bool IsPositive
        {
            get { return Amount > 0; }
        }

        /// <summary>
        /// Shows only the stat and the amount, for example "X: 10". The buff type is left out.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}: {1}", BuffStat, Amount);
        }
    }
}
