/*
 * Describes a chest by name and tier, with its item and unique-item counts, a default rarity, cash
 * and gold bounds, a reward drop box id and equipment drop settings per rarity.
 */
using System.Collections.Generic;

namespace Dranera.Troopers.Common.Configuration.Data
{
    public class ChestConfig
    {
        /// <summary>
        /// The drop list starts empty and has a private setter, so only its contents can change.
        /// </summary>
        public ChestConfig()
        {
            EquipmentDropItemsConfig = new List<ChestEquipmentDropConfig>();
        }

        public ChestName ChestName { get; set; }

        public ChestTier ChestTier { get; set; }

        public int TotalItemsCount { get; set; }

        public int UniqueItemsCount { get; set; }

        public Rarity DefaultRarity { get; set; }

        public int CashMin { get; set; }

        public int CashMax { get; set; }

        public int GoldMin { get; set; }

        public int GoldMax { get; set; }

        public double EquipmentCountDispersion { get; set; }

        public string RewardDropBoxId { get; set; }

        public IList<ChestEquipmentDropConfig> EquipmentDropItemsConfig { get; private set; }
    }

    /// <summary>
    /// Describes one rarity's share of a chest's equipment: its item counts and a drop chance.
    /// </summary>
    public class ChestEquipmentDropConfig
    {
        public Rarity EquipmentRarity { get; set; }

        public int UniqueItemsCount { get; set; }

        public int TotalItemsCount { get; set; }

        public double DropChance { get; set; }
    }
}
