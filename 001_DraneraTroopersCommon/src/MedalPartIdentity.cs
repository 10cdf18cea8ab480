namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Represents a medal part identity.
    /// </summary>
    public abstract class MedalPartIdentity : InventoryItemIdentity
    {
        /// <summary>
        /// Initializes a new instance of <see cref="MedalPartIdentity"/> class.
        /// </summary>
        protected MedalPartIdentity()
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="MedalPartIdentity"/> class.
        /// </summary>
        /// <param name="medalTier">The medal part tier.</param>
        protected MedalPartIdentity(MedalTier medalTier)
        {
            MedalTier = medalTier;
        }

        /// <summary>
        /// Gets the medal part tier.
        /// </summary>
        public MedalTier MedalTier { get; private set; }

        /// <inheritdoc />
        public override bool IsIdentical(IInventoryItemIdentity other)
        {
            // A medal part never matches a medal, because the base check requires the same runtime
            // type. Within one part subclass, the tier decides.
            return base.IsIdentical(other) && ((MedalPartIdentity)other).MedalTier == MedalTier;
        }
    }
}
