/*
 * Pairs a stat impact with the soldier it applies to; SoldierBuffStatImpactList collects these
 * pairs.
 */
namespace Dranera.Troopers.Common.Simulation
{
    public class SoldierBuffStatImpact
    {
        public SoldierBuffStatImpact(BuffStatImpact buffStatImpact, SoldierIdentity soldierIdentity)
        {
            this.BuffStatImpact = buffStatImpact;
            this.SoldierIdentity = soldierIdentity;
        }

        public BuffStatImpact BuffStatImpact { get; private set; }

        public SoldierIdentity SoldierIdentity { get; private set; }

        /// <summary>
        /// Prints the soldier first and then the impact, separated by one space.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} {1}", 
                SoldierIdentity, 
                BuffStatImpact);
        }
    }
}
