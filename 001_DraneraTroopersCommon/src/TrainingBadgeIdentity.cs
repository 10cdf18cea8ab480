/*
 * Abstract inventory identity carrying a badge rarity; identity requires the base check to pass
 * and the rarities to be equal.
 */
namespace Dranera.Troopers.Common
{
    public abstract class TrainingBadgeIdentity : InventoryItemIdentity
    {
        /// <summary>
        /// Leaves BadgeRarity at its default value.
        /// </summary>
        protected TrainingBadgeIdentity()
        {
        }

        protected TrainingBadgeIdentity(Rarity badgeRarity)
        {
            BadgeRarity = badgeRarity;
        }

        public Rarity BadgeRarity { get; private set; }

        public override bool IsIdentical(IInventoryItemIdentity other)
        {
            return base.IsIdentical(other) && ((TrainingBadgeIdentity)other).BadgeRarity == BadgeRarity;
        }
    }
}
