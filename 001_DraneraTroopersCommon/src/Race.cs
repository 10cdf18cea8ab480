/*
 * Race values numbered 0 to 2 in declaration order.
 */
namespace Dranera.Troopers.Common
{
    public enum Race
    {
        Caucasoid,
        Mongoloid,
        Negroid
    }
}
