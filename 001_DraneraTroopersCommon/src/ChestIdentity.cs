namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Establishes identity for a chest.
    /// </summary>
    public sealed class ChestIdentity : InventoryItemIdentity
    {
        /// <summary>
        /// Initializes a new instance of <see cref="ChestIdentity"/> class.
        /// </summary>
        /// <param name="chestName">The chest name.</param>
        /// <param name="chestTier">The chest tier.</param>
        public ChestIdentity(ChestName chestName, ChestTier chestTier)
        {
            ChestName = chestName;
            ChestTier = chestTier;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="ChestIdentity"/> class.
        /// </summary>
        private ChestIdentity()
        {
        }

        /// <summary>
        /// Gets the chest name.
        /// </summary>
        public ChestName ChestName { get; private set; }

        /// <summary>
        /// Gets the chest tier.
        /// </summary>
        public ChestTier ChestTier { get; private set; }

        /// <inheritdoc /> 
        public override bool IsIdentical(IInventoryItemIdentity other)
        {
            // The base check confirms that other has exactly this runtime type before the casts
            // run, and && stops there otherwise. Two chests match only when both name and tier are
            // equal.
            return base.IsIdentical(other)
                && ((ChestIdentity)other).ChestName == ChestName 
                && ((ChestIdentity)other).ChestTier == ChestTier;
        }
    }
}
