namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Provides information about equipment set.
    /// </summary>
    public sealed class EquipmentSetData
    {
        /// <summary>
        /// Gets or sets set name.
        /// </summary>
        public EquipmentSetName Name { get; set; }

        /// <summary>
        /// Gets or sets set rarity.
        /// </summary>
        public Rarity Rarity { get; set; }

        /// <summary>
        /// Gets or sets set level.
        /// </summary>
        public int Level { get; set; }

        /// <inheritdoc />
        public override string ToString()
        {
            // Prints Level before Rarity, unlike the declaration order, giving the same layout as
            // EquipmentItemData.ToString.
            return string.Format("Name={0}, Level={1}, Rarity={2}", Name, Level, Rarity);
        }
    }
}
