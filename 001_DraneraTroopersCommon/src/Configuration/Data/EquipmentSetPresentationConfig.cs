/*
 * Lists the soldier abilities shown for an equipment set at a given level and rarity.
 */
using System.Collections.Generic;

namespace Dranera.Troopers.Common.Configuration.Data
{
    public class EquipmentSetPresentationConfig
    {
        /// <summary>
        /// SoldierAbilities starts empty and cannot be replaced, only filled.
        /// </summary>
        public EquipmentSetPresentationConfig()
        {
            SoldierAbilities = new List<SoldierAbility>();
        }

        public EquipmentSetName SetName { get; set; }

        public int SetLevel { get; set; }

        public Rarity SetRarity { get; set; }

        public IList<SoldierAbility> SoldierAbilities { get; private set; }
    }
}
