namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Provides constants that specify for attack stat.
    /// Attack parameters; appending keeps existing integer values stable.
    /// </summary>
    public enum AttackStat
    {
        /// <summary>
        /// Probability to strike critical.
        /// </summary>
        CritChance,

        /// <summary>
        /// Critical multiplier.
        /// </summary>
        CritMultiplier,

        /// <summary>
        /// Probability to hit.
        /// </summary>
        HitChance,

        /// <summary>
        /// Minimum damage.
        /// </summary>
        MinRange,

        /// <summary>
        /// Maximum damage.
        /// </summary>
        MaxRange,

        /// <summary>
        /// Damage multiplication factor.
        /// </summary>
        AttackFactor,

        /// <summary>
        /// The number of ammo etc.
        /// </summary>
        AmmoCapacity,

        /// <summary>
        /// Burst of shots.
        /// </summary>
        Burst,

        Attack,
        AttackCooldown,
        AttackRange,
        AttackType,
        Clip,
        CriticalDamage,
        Damage,
        Movement
    }
}
