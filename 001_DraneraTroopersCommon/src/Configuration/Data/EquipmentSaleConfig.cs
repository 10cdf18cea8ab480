/*
 * Defines an equipment sale: the highest set rarity offered, a starting cash price, and groups of
 * slots, each with a rarity, a slot count and a capacity.
 */
using System.Collections.Generic;

namespace Dranera.Troopers.Common.Configuration.Data
{
    public class EquipmentSaleConfig
    {
        public EquipmentSaleConfig()
        {
            EquipmentSaleSlotsConfig = new List<EquipmentSaleSlotConfig>();
        }

        public Rarity EquipmentSetMaxRarity { get; set; }

        public int EquipmentItemStartPriceCash { get; set; }

        public IList<EquipmentSaleSlotConfig> EquipmentSaleSlotsConfig { get; private set; }
    }

    /// <summary>
    /// Describes one group of sale slots that share an item rarity.
    /// </summary>
    public class EquipmentSaleSlotConfig
    {
        public Rarity EquipmentItemRarity { get; set; }

        public int SlotsCount { get; set; }

        public int Capacity { get; set; }
    }
}
