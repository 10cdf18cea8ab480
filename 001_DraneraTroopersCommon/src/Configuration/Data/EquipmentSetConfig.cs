/*
 * Describes an equipment set: its name, the number of items it requires, and settings for each
 * rarity.
 */
using System.Collections.Generic;

namespace Dranera.Troopers.Common.Configuration.Data
{
    public class EquipmentSetConfig
    {
        /// <summary>
        /// RaritiesConfig starts empty and has a private setter.
        /// </summary>
        public EquipmentSetConfig()
        {
            RaritiesConfig = new List<EquipmentSetRarityConfig>();
        }

        public EquipmentSetName SetName { get; set; }

        public int RequiredItemsCount { get; set; }

        public IList<EquipmentSetRarityConfig> RaritiesConfig { get; private set; }
    }
}
