/*
 * Defines an offer: its id and group, how long it stays active and visible, what it grants and
 * what it costs.
 */
using System;

namespace Dranera.Troopers.Common.Configuration.Data
{
    public class OfferConfig
    {
        public string Id { get; set; }

        public string Group { get; set; }

        public TimeSpan ActivityTimeout { get; set; }

        public TimeSpan VisibilityTimeout { get; set; }

        public PlayerReward Reward { get; set; }

        public Price Price { get; set; }
    }
}
