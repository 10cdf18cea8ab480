using System.Collections.Generic;

namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Player account stats.
    /// </summary>
    public sealed class PlayerProfileData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PlayerProfileData"/> class.
        /// </summary>
        public PlayerProfileData()
        {
            // Defaults are non-null, so a fresh profile can be read without null checks. The
            // setters can still replace them with null.
            ArenaBestRank = new ArenaBestRankData();
            // Exposed only as IEnumerable, so callers replace the sequence rather than add to it.
            TopSoldiers = new List<KeyValuePair<SoldierSignature, int>>();
        }

        /// <summary>
        /// Gets or sets player name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets player experience.
        /// </summary>
        public int Experience { get; set; }

        /// <summary>
        /// Gets or sets player signature.
        /// </summary>
        public SoldierSignature AvatarSoldierSignature { get; set; }

        /// <summary>
        /// Gets or sets the army rating.
        /// </summary>
        public int ArmyRating { get; set; }

        /// <summary>
        /// Gets or sets the amount of soldiers.
        /// </summary>
        public int SoldiersCount { get; set; }

        /// <summary>
        /// Gets or sets campaign progress.
        /// </summary>
        public int FullyDiscoveredStoryMissions { get; set; }

        /// <summary>
        /// Gets or sets arena best rank data.
        /// </summary>
        public ArenaBestRankData ArenaBestRank { get; set; }

        /// <summary>
        /// Gets or sets the top soldiers.
        /// </summary>
        public IEnumerable<KeyValuePair<SoldierSignature, int>> TopSoldiers { get; set; }
    }
}
