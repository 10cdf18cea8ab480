namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Represents the data of the soldier's skill.
    /// </summary>
    public sealed class SoldierSkillData
    {
        /// <summary>
        /// Gets or sets the name of the skill.
        /// </summary>
        /// <value>The name of the skill.</value>
        public SkillName Name { get; set; }

        /// <summary>
        /// Gets or sets the upgrade level of the skill.
        /// </summary>
        /// <value>The upgrade level of the skill.</value>
        public int Level { get; set; }

        /// <summary>
        /// Debug text with both values, such as "Name=..., Level=3".
        /// </summary>
        public override string ToString()
        {
            return string.Format("Name={0}, Level={1}", Name, Level);
        }
    }
}
