namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Represents the best arena rank data of a player.
    /// </summary>
    public sealed class ArenaBestRankData
    {
        /// <summary>
        /// Arena season applied to if player reach top of arena.
        /// </summary>
        public string ArenaConfigurationId { get; set; }
        /// <summary>
        /// Gets or sets player best rank.
        /// </summary>
        public int? ArenaRank { get; set; }
        /// <summary>
        /// Gets or sets relative rank.
        /// </summary>
        public double? ArenaRelativeRank { get; set; }
    }
}
