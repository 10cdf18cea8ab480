/*
 * Holds an air strike's target soldier, attack factor and damage area. All three are set once in
 * the constructor and are read-only afterwards.
 */
namespace Dranera.Troopers.Common.Simulation
{
    public sealed class AirStrikeInfo
    {
        public AirStrikeInfo(SoldierIdentity target, double attackFactor, int damageArea)
        {
            Target = target;
            AttackFactor = attackFactor;
            DamageArea = damageArea;
        }

        public SoldierIdentity Target { get; private set; }

        public double AttackFactor { get; private set; }

        public int DamageArea { get; private set; }
    }
}
