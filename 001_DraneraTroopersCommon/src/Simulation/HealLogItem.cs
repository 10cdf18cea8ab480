/*
 * Pairs a soldier identity with a heal amount, both set only by the constructor and taken without
 * validation, and prints them as "SoldierId: ..., Amount: ...".
 */
using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common.Simulation
{
    public class HealLogItem
    {
        public HealLogItem(SoldierIdentity soldierId, int amount)
        {
            SoldierId = soldierId;
            Amount = amount;
        }

        private HealLogItem()
        {
        }

        public SoldierIdentity SoldierId
        {
            get;
            private set;
        }

        public int Amount
        {
            get;
            private set;
        }

        public override string ToString()
        {
            return string.Format("SoldierId: {0}, Amount: {1}", SoldierId, Amount);
        }
    }
}
