/*
 * Kinds of attack; None is -1, so the named kinds run from 0 to 4.
 */
namespace Dranera.Troopers.Common
{
    public enum AttackType
    {
        Explosion,
        Shot,
        Burst,
        Buckshot,
        Melee,

        None = -1
    }
}
