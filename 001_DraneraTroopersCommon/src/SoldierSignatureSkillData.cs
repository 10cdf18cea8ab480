namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Represents the data of the soldier's signature skill.
    /// </summary>
    public sealed class SoldierSignatureSkillData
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
        /// Gets or sets the upgrade level of the skill's parameters.
        /// </summary>
        /// <value>
        /// The upgrade level of the skill's parameters.
        /// </value>
        public int ParametersLevel { get; set; }

        /// <summary>
        /// Debug text with all three values, such as "Name=..., Level=3, ParametersLevel=2".
        /// </summary>
        public override string ToString()
        {
            return string.Format("Name={0}, Level={1}, ParametersLevel={2}", Name, Level, ParametersLevel);
        }
    }
}
