/*
 * Holds the level settings of an equipment set at one rarity. The level list starts empty and only
 * its contents can change.
 */
using System.Collections.Generic;

namespace Dranera.Troopers.Common.Configuration.Data
{
    public class EquipmentSetRarityConfig
    {
        public EquipmentSetRarityConfig()
        {
            LevelsConfig = new List<EquipmentSetLevelConfig>();
        }

        public Rarity SetRarity { get; set; }

        public IList<EquipmentSetLevelConfig> LevelsConfig { get; private set; }
    }
}
