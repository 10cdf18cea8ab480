using System.Collections.Generic;
using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Provides enemy soldier data.
    /// </summary>
    public class EnemySoldierData
    {
        /// <summary>
        /// Gets or sets enemy id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets enemy rarity.
        /// </summary>
        public Rarity Rarity { get; set; }
        
        /// <summary>
        /// Gets or sets enemy class.
        /// </summary>
        public SoldierClass Class { get; set; }

        /// <summary>
        /// Gets or sets enemy specialization.
        /// </summary>
        public SoldierSpecialization Specialization { get; set; }

        /// <summary>
        /// Gets or sets enemy rank.
        /// </summary>
        public SoldierRank Rank { get; set; }

        /// <summary>
        /// Gets or sets the number of levels in rank.
        /// </summary>
        public int LevelInRank { get; set; }

        /// <summary>
        /// Gets or sets max health points.
        /// </summary>
        public int MaxHealth { get; set; }

        /// <summary>
        /// Gets or sets attack.
        /// </summary>
        public int Attack { get; set; }

        /// <summary>
        /// Gets or sets defense.
        /// </summary>
        public int Defense { get; set; }

        /// <summary>
        /// Gets or sets speed.
        /// </summary>
        public int Speed { get; set; }

        /// <summary>
        /// Gets or sets dodge.
        /// </summary>
        public int Dodge { get; set; }

        /// <summary>
        /// Gets or sets major skills.
        /// </summary>
        public IEnumerable<SoldierSkillData> MajorSkills { get; set; }

        /// <summary>
        /// Gets or sets signature skill.
        /// </summary>
        public SoldierSignatureSkillData SignatureSkill { get; set; }

        /// <summary>
        /// Gets or sets equipped items.
        /// </summary>
        public IEnumerable<EquipmentItemData> EquippedItems { get; set; }
    }
}
