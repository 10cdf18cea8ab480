/*
 * Holds one player's arena standing, fixed at construction, and orders players by scores, then
 * battles won, then battles count. CompareTo and both static comparers all go through the private
 * Compare, so editing that one method changes every ordering.
 */
using System;
using System.Collections.Generic;
using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common
{
    public sealed class ArenaPlayerStats
    {
        public ArenaPlayerStats(string playerId, string playerName, int playerExperience, int scores, int battlesWon, int battlesCount)
        {
            // Player id and name must be non-empty, but the numeric counts are stored as given, so
            // zero or negative values pass.
            AssertUtils.NotEmpty(playerId, "playerId");
            AssertUtils.NotEmpty(playerName, "playerName");

            PlayerId = playerId;
            PlayerName = playerName;
            PlayerExperience = playerExperience;
            Scores = scores;
            BattlesWon = battlesWon;
            BattlesCount = battlesCount;
        }

        private ArenaPlayerStats()
        {
        }

        public static IComparer<ArenaPlayerStats> DefaultComparer
        {
            get { return defaultComparer; }
        }

        public static IComparer<ArenaPlayerStats> ReverseComparer
        {
            get { return reverseComparer; }
        }

        public string PlayerId { get; private set; }

        public string PlayerName { get; private set; }

        public int PlayerExperience { get; private set; }

        public int Scores { get; private set; }

        public int BattlesWon { get; private set; }

        public int BattlesCount { get; private set; }

        public int CompareTo(ArenaPlayerStats other)
        {
            if (other == null)
            {
                // A null other ranks below any instance, so this instance compares greater.
                return 1;
            }

            return Compare(this, other);
        }

        private static int Compare(ArenaPlayerStats x, ArenaPlayerStats y)
        {
            // Ties cascade: for scores 10 vs 10 and battles won 5 vs 5, battles count 8 vs 9
            // decides, giving a negative result, so the first player ranks lower.
            int result = x.Scores.CompareTo(y.Scores);

            if (result == 0)
            {
                result = x.BattlesWon.CompareTo(y.BattlesWon);
                if (result == 0)
                {
                    result = x.BattlesCount.CompareTo(y.BattlesCount);
                }
            }

            return result;
        }

        /// <summary>
        /// Static initializers run in declaration order, so this field must stay above
        /// reverseComparer, which is built from it.
        /// </summary>
        private static readonly IComparer<ArenaPlayerStats> defaultComparer = new GenericComparer<ArenaPlayerStats>(Compare);
        private static readonly IComparer<ArenaPlayerStats> reverseComparer = new ReverseComparer<ArenaPlayerStats>(defaultComparer);
    }
}
