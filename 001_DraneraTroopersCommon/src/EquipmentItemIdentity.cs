namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Establishes identity for an equipment item.
    /// </summary>
    public sealed class EquipmentItemIdentity : InventoryItemIdentity
    {
        /// <summary>
        /// Initializes a new instance of <see cref="EquipmentItemIdentity" /> class.
        /// </summary>
        /// <param name="itemName">Name of the item.</param>
        /// <param name="itemRarity">The item rarity.</param>
        /// <param name="itemLevel">The item level.</param>
        public EquipmentItemIdentity(EquipmentItemName itemName, Rarity itemRarity, int itemLevel)
        {
            ItemName = itemName;
            ItemRarity = itemRarity;
            ItemLevel = itemLevel;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="EquipmentItemIdentity"/> class.
        /// </summary>
        private EquipmentItemIdentity()
        {
        }

        /// <summary>
        /// Gets the equipment item name.
        /// </summary>
        public EquipmentItemName ItemName { get; private set; }

        /// <summary>
        /// Gets the equipment item rarity.
        /// </summary>
        public Rarity ItemRarity { get; private set; }

        /// <summary>
        /// Gets the equipment item level.
        /// </summary>
        public int ItemLevel { get; private set; }

        /// <inheritdoc /> 
        public override bool IsIdentical(IInventoryItemIdentity other)
        {
            // Identities match only when name, rarity and level are all equal. So one item at
            // level 3 and at level 4 count as separate identities. The casts run only after the
            // base type check passes.
            return base.IsIdentical(other)
                && ((EquipmentItemIdentity)other).ItemName == ItemName
                && ((EquipmentItemIdentity)other).ItemRarity == ItemRarity
                && ((EquipmentItemIdentity)other).ItemLevel == ItemLevel;
        }
    }
}
