/*
 * Converts between cash and gold along a piecewise-linear curve and prices player renames. Each
 * CashGoldConfig is one segment from (GetCashMin, GoldMin) to (GetCashMax, GoldMax). Both
 * conversions pick the matching segment, or else the last one, and interpolate on that segment's
 * line.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dranera.Troopers.Common.Configuration.Data
{
    public class BasicPricesConfig
    {
        public BasicPricesConfig()
        {
            CashGoldConfigs = new List<CashGoldConfig>();
        }

        public int PlayerRenamePriceGold { get; set; }

        public int FreePlayerRenamesCount { get; set; }

        public IList<CashGoldConfig> CashGoldConfigs { get; private set; }

        internal int GetCashPriceInGold(int cashValue)
        {
            if (cashValue <= 0)
                return 0;

            // Upper bounds are exclusive, so a value equal to a segment's maximum belongs to the
            // next segment.
            var config = CashGoldConfigs.FirstOrDefault(item => item.GetCashMin() <= cashValue && cashValue < item.GetCashMax());
            if (config == null)
                config = CashGoldConfigs.Last();

            double yDelta = config.GoldMax - config.GoldMin;
            double xDelta = config.GetCashMax() - config.GetCashMin();
            // Example: a segment mapping cash 1000–8000 to gold 10–100 gives k = 90/7000 and b =
            // -20000/7000, so 4500 cash costs 55 gold. Cash beyond every range extrapolates along
            // the last segment.
            var k = yDelta / xDelta;
            var b = (config.GoldMin * config.GetCashMax() - config.GoldMax * config.GetCashMin()) / xDelta;

            return checked((int)System.Math.Round(k * cashValue + b));
        }

        internal int GetGoldPriceInCash(int goldValue)
        {
            if (goldValue <= 0)
                return 0;

            var config = CashGoldConfigs.FirstOrDefault(item => item.GoldMin == goldValue);
            if (config != null)
                return config.GetCashMin();

            config = CashGoldConfigs.FirstOrDefault(item => item.GoldMin <= goldValue && goldValue < item.GoldMax);
            if (config == null)
                config = CashGoldConfigs.Last();

            double yDelta = config.GoldMax - config.GoldMin;
            double xDelta = config.GetCashMax() - config.GetCashMin();
            var k = yDelta / xDelta;
            var b = (config.GoldMin * config.GetCashMax() - config.GoldMax * config.GetCashMin()) / xDelta;

            // This inverts the same line, so 55 gold gives back 4500 cash. Results outside the int
            // range throw OverflowException.
            return checked((int)System.Math.Round((goldValue - b) / k));
        }

        internal int GetPlayerRenamePriceGold(int renameNumber)
        {
            // Renames numbered up to FreePlayerRenamesCount cost nothing. With 1 free rename,
            // rename 2 costs the full price.
            if (renameNumber <= FreePlayerRenamesCount)
                return 0;

            return PlayerRenamePriceGold;
        }
    }
}
