/*
 * Holds consumable settings: an energy increase amount, a revive health percent, and a limit and
 * gold price for each item.
 */
using System.Collections.Generic;

namespace Dranera.Troopers.Common.Configuration.Data
{
    public class ConsumablesConfig
    {
        public ConsumablesConfig()
        {
            ConsumableItemsConfig = new List<ConsumableItemConfig>();
        }

        public int EnergyIncreaseAmount { get; set; }

        public double ReviveMaxHealthPercent { get; set; }

        public IList<ConsumableItemConfig> ConsumableItemsConfig { get; private set; }
    }

    /// <summary>
    /// Gives one consumable item's limit and its price in gold.
    /// </summary>
    public class ConsumableItemConfig
    {
        public ConsumableItemName ItemName { get; set; }

        public int ItemLimit { get; set; }

        public int PriceGold { get; set; }
    }
}
