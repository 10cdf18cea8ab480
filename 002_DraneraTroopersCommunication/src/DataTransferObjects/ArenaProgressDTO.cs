/*
 * Holds the player's state in one arena, identified by ArenaId and ConfigurationId, including its
 * timer, squad setup, win streak, score and ranking flags.
 */
using Dranera.Troopers.Common;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class ArenaProgressDTO
    {
        public string ArenaId { get; set; }

        public string ConfigurationId { get; set; }

        public SimpleTimerDTO Timer { get; set; }

        public FightingSquadSetupDTO SquadSetup { get; set; }

        public bool IsEntered { get; set; }

        public int WinStreak { get; set; }

        public int Scores { get; set; }

        /// <summary>
        /// Rank and total are nullable, so code reading them must handle an unranked arena.
        /// </summary>
        public int? CurrentRank { get; set; }

        public int? TotalRanksCount { get; set; }

        public bool IsRankingRewardCollected { get; set; }

        public bool HasCalculatedResults { get; set; }
    }
}
