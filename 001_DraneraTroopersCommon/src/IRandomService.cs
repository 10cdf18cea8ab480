/*
 * Random number source that exposes its Seed, ranged int and double draws, and chance checks.
 */
namespace Dranera.Troopers.Common
{
    public interface IRandomService
    {
        int Seed { get; }

        int Range(int minValue, int maxValue);

        double Range(double minValue, double maxValue);

        bool CheckChance(double chance);

        bool CheckChanceInPercents(int chance);
    }
}
