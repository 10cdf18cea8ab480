namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Represents medal identity.
    /// </summary>
    public abstract class MedalIdentity : InventoryItemIdentity
    {
        /// <summary>
        /// Initializes a new instance of <see cref="MedalIdentity"/> class.
        /// </summary>
        protected MedalIdentity()
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="MedalIdentity"/> class.
        /// </summary>
        /// <param name="medalTier">The medal tier.</param>
        protected MedalIdentity(MedalTier medalTier)
        {
            MedalTier = medalTier;
        }

        /// <summary>
        /// Gets the medal tier.
        /// </summary>
        public MedalTier MedalTier { get; private set; }

        /// <inheritdoc />
        public override bool IsIdentical(IInventoryItemIdentity other)
        {
            // The base check compares exact types, so alpha and basic medals of the same tier are
            // not identical. Only the same subclass with the same tier matches.
            return base.IsIdentical(other) && ((MedalIdentity)other).MedalTier == MedalTier;
        }
    }
}
