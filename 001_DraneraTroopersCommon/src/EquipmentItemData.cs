namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Provides information about equipment item.
    /// </summary>
    public class EquipmentItemData
    {
        /// <summary>
        /// Gets or sets name.
        /// </summary>
        public EquipmentItemName Name { get; set; }

        /// <summary>
        /// Gets or sets level.
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// Gets or sets rarity.
        /// </summary>
        public Rarity Rarity { get; set; }

        /// <inheritdoc />
        public override string ToString()
        {
            // Uses the same layout as EquipmentSetData.ToString, so both print as Name=...,
            // Level=..., Rarity=....
            return string.Format("Name={0}, Level={1}, Rarity={2}", Name, Level, Rarity);
        }
    }
}
