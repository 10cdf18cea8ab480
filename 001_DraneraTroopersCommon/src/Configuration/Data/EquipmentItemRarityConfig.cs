/*
 * Equipment item settings for one rarity: a cash price for removal and an upgrade price for each
 * level.
 */
using System.Collections.Generic;

namespace Dranera.Troopers.Common.Configuration.Data
{
    public class EquipmentItemRarityConfig
    {
        /// <summary>
        /// LevelsConfig starts empty and can be filled but not replaced.
        /// </summary>
        public EquipmentItemRarityConfig()
        {
            LevelsConfig = new List<EquipmentItemLevelConfig>();
        }

        public Rarity ItemRarity { get; set; }

        public int RemovePriceCash { get; set; }

        public IList<EquipmentItemLevelConfig> LevelsConfig { get; private set; }
    }
}
