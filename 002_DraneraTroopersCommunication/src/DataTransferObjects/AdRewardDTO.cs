/*
 * Holds one named ad reward's state: the Advance value, the last grant time, and the current day's
 * start time with that day's grant count.
 */
using System;
using Dranera.Troopers.Common;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class AdRewardDTO
    {
        public AdRewardName Name { get; set; }

        public int Advance { get; set; }

        public DateTime LastRewardedAt { get; set; }

        public DateTime DayStartedAt { get; set; }

        public int DailyRewardsCount { get; set; }
    }
}
