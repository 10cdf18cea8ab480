/*
 * Settable configuration for one ad reward kind, pairing an AdRewardName with timing and amount
 * values.
 */
using System;

namespace Dranera.Troopers.Common.Configuration
{
    public class AdRewardConfig
    {
        public AdRewardName Name { get; set; }

        public TimeSpan Frequency { get; set; }

        public int InitAdvance { get; set; }

        public double AdRewardAmount { get; set; }
    }
}
