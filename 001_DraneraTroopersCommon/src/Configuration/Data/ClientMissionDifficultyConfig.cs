/*
 * Mission settings for one difficulty: three kinds of reward, a recommended trooper rating, a
 * point count and a summary of the enemies.
 */
using System.Collections.Generic;

namespace Dranera.Troopers.Common.Configuration.Data
{
    public class ClientMissionDifficultyConfig
    {
        /// <summary>
        /// Enemies starts empty, and its private setter means callers add to the list rather than
        /// replace it.
        /// </summary>
        public ClientMissionDifficultyConfig()
        {
            Enemies = new List<MissionEnemySummary>();
        }

        public Difficulty Difficulty { get; set; }

        public PlayerReward FullDiscoveryReward { get; set; }

        public PlayerReward CompletionReward { get; set; }

        public PlayerReward RegularReward { get; set; }

        public int RecommendedTrooperRating { get; set; }

        public IList<MissionEnemySummary> Enemies { get; private set; }

        public int PointsCount { get; set; }
    }
}
