/*
 * Medal names numbered 0 (Basic) to 2 (Alpha) in declaration order.
 */
namespace Dranera.Troopers.Common
{
    public enum MedalName
    {
        Basic,
        Special,
        Alpha
    }
}
