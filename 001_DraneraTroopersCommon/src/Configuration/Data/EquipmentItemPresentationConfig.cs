/*
 * Lists the soldier abilities shown for an equipment item at a given level and rarity.
 */
using System.Collections.Generic;

namespace Dranera.Troopers.Common.Configuration.Data
{
    public class EquipmentItemPresentationConfig
    {
        /// <summary>
        /// The ability list starts empty and cannot be replaced, only filled.
        /// </summary>
        public EquipmentItemPresentationConfig()
        {
            SoldierAbilities = new List<SoldierAbility>();
        }

        public EquipmentItemName ItemName { get; set; }

        public int ItemLevel { get; set; }

        public Rarity ItemRarity { get; set; }

        public IList<SoldierAbility> SoldierAbilities { get; private set; }
    }
}
