/*
 * Global PvP settings: the soldier cooldown duration and the gold price to reset it, an arena
 * score reward factor, and the list of arenas, which starts empty here.
 */
using System;
using System.Collections.Generic;

namespace Dranera.Troopers.Common.Configuration.Data
{
    public class PvPConfig
    {
        public PvPConfig()
        {
            PvPArenasConfig = new List<PvPArenaConfig>();
        }

        public TimeSpan SoldierCooldownDuration { get; set; }

        public int SoldierCooldownResetPriceGold { get; set; }

        public double ArenaScoresRewardFactor { get; set; }

        public IList<PvPArenaConfig> PvPArenasConfig { get; private set; }
    }
}
