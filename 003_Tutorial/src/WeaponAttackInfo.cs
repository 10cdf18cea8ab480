/*
 * Immutable pair of a weapon name and an attack type, set once through the constructor.
 */
using Dranera.Troopers.Common.Simulation;

public struct WeaponAttackInfo
{
    public WeaponAttackInfo(WeaponName weaponName, WeaponAttackType attackType) : this()
    {
        WeaponName = weaponName;
        AttackType = attackType;
    }

    public WeaponName WeaponName { get; private set; }

    public WeaponAttackType AttackType { get; private set; }

    public bool IsPrimaryAttack
    {
        get
        {
            return AttackType == WeaponAttackType.Primary;
        }
    }

    public override string ToString()
    {
        // For example, (Sniper, Primary) formats as "[Sniper_Primary_Primary]", and any
        // non-Primary type ends in "_Secondary".
        return string.Format("[{0}_{1}_{2}]", WeaponName, AttackType, IsPrimaryAttack ? "Primary" : "Secondary");
    }
}
