/*
 * Difficulty levels numbered 0 (Easy) to 3 (Nightmare) in declaration order.
 */
namespace Dranera.Troopers.Common
{
    public enum Difficulty
    {
        Easy,
        Medium,
        Hard,

        Nightmare
    }
}
