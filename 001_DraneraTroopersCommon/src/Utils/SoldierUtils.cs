/*
 * Scores a soldier as the rounded square root of crit-weighted attack × speed / 100 × health, with
 * health inflated by defense and dodge read as thousandths.
 */
using System;

namespace Dranera.Troopers.Common.Utils
{
    public static class SoldierUtils
    {
        public static int CalculateRating(
            int maxHealth, int attack, int defense, int speed, int dodge, double critChance, double critMultiplier)
        {
            // Example: attack 100, critChance 0, speed 100, health 100, no defense or dodge gives
            // sqrt(100 × 100) = 100.
            return (int)Math.Round(Math.Sqrt(attack * (1 + critChance * (critMultiplier - 1)) * speed / 100.0 * (maxHealth / ((1 - defense / 1000.0) * (1 - dodge / 1000.0)))));
        }
    }
}
