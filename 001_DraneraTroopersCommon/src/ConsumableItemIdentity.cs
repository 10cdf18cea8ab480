namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Represents consumable item identity.
    /// </summary>
    public sealed class ConsumableItemIdentity : InventoryItemIdentity
    {
        /// <summary>
        /// Initializes a new instance of <see cref="ConsumableItemIdentity"/> class.
        /// </summary>
        /// <param name="itemName">The consumable item name.</param>
        public ConsumableItemIdentity(ConsumableItemName itemName)
        {
            ItemName = itemName;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="ConsumableItemIdentity"/> class.
        /// </summary>
        private ConsumableItemIdentity()
        {
        }

        /// <summary>
        /// Gets the consumable item name.
        /// </summary>
        public ConsumableItemName ItemName { get; private set; }

        /// <inheritdoc />
        public override bool IsIdentical(IInventoryItemIdentity other)
        {
            // The base check returns false for null or a different runtime type, and &&
            // short-circuits. So the cast only runs on a ConsumableItemIdentity, and the item name
            // decides.
            return base.IsIdentical(other) && ((ConsumableItemIdentity)other).ItemName == ItemName;
        }
    }
}
