namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Provides a summary of an enemy kind in a mission.
    /// </summary>
    public class MissionEnemySummary
    {
        /// <summary>
        /// Gets or sets the enemy data.
        /// </summary>
        public EnemySoldierData EnemyData { get; set; }

        /// <summary>
        /// Gets or sets the number of such enemies.
        /// </summary>
        public int Count { get; set; }
    }
}
