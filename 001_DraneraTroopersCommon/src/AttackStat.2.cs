namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Attack parameters; appending keeps existing integer values stable.
    /// </summary>
    public enum AttackStat
    {
        CritChance,
        CritMultiplier,
        HitChance,
        MinRange,
        MaxRange,
        AttackFactor,
        AmmoCapacity,
        Burst
    }
}
