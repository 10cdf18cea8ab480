/*
 * Extension methods that sort a soldier specialization by its numeric value. Player soldiers cover
 * the half-open range from PlayerSoldierSpecializationBaseValue up to
 * EnemySoldierSpecializationBaseValue, and enemy soldiers cover every value from the enemy base
 * upward.
 */
using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common.Utils
{
    public static class SoldierSpecializationUtils
    {
        public static bool IsPlayerSoldier(this SoldierSpecialization specialization)
        {
            // A value below the player base is neither player nor enemy.
            return (int)specialization >= Constants.PlayerSoldierSpecializationBaseValue
                && (int)specialization < Constants.EnemySoldierSpecializationBaseValue;
        }

        public static bool IsEnemySoldier(this SoldierSpecialization specialization)
        {
            return (int)specialization >= Constants.EnemySoldierSpecializationBaseValue;
        }
    }
}
