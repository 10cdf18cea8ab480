/*
 * One row of per-player-level settings: the experience required, PvE squad capacity, max energy
 * and air strike values for that Level.
 */
namespace Dranera.Troopers.Common.Configuration.Data
{
    public class PlayerLevelConfig
    {
        public int Level { get; set; }

        public int RequiredExperience { get; set; }

        public int PvEFightingSquadCapacity { get; set; }

        public int MaxEnergy { get; set; }

        public double AirStrikeAttackFactor { get; set; }

        public int AirStrikeDamageArea { get; set; }
    }
}
