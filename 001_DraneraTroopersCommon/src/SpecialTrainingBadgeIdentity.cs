/*
 * Training-badge identity tied to a soldier class; two are identical only when rarity-based base
 * checks pass and soldier classes are equal.
 */
namespace Dranera.Troopers.Common
{
    public sealed class SpecialTrainingBadgeIdentity : TrainingBadgeIdentity
    {
        public SpecialTrainingBadgeIdentity(Rarity badgeRarity, SoldierClass soldierClass) : base(badgeRarity)
        {
            SoldierClass = soldierClass;
        }

        private SpecialTrainingBadgeIdentity()
        {
        }

        public SoldierClass SoldierClass { get; private set; }

        public override bool IsIdentical(IInventoryItemIdentity other)
        {
            // The cast runs only after base.IsIdentical returns true, because && short-circuits.
            return base.IsIdentical(other) && ((SpecialTrainingBadgeIdentity) other).SoldierClass == SoldierClass;
        }
    }
}
