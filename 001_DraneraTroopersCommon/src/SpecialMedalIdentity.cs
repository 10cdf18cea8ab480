/*
 * Medal identity tied to a soldier class; two are identical only when the base check passes and
 * their soldier classes are equal.
 */
namespace Dranera.Troopers.Common
{
    public sealed class SpecialMedalIdentity : MedalIdentity
    {
        public SpecialMedalIdentity(MedalTier medalTier, SoldierClass soldierClass)
            : base(medalTier)
        {
            SoldierClass = soldierClass;
        }

        private SpecialMedalIdentity()
        {
        }

        public SoldierClass SoldierClass { get; private set; }

        public override bool IsIdentical(IInventoryItemIdentity other)
        {
            // The cast runs only after base.IsIdentical returns true, because && short-circuits.
            return base.IsIdentical(other) && ((SpecialMedalIdentity)other).SoldierClass == SoldierClass;
        }
    }
}
