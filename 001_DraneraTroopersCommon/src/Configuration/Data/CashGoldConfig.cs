/*
 * Describes one cash-to-gold segment and derives its cash endpoints by multiplying the gold bounds
 * by the per-gold rates.
 */
namespace Dranera.Troopers.Common.Configuration.Data
{
    public class CashGoldConfig
    {
        private const int CashPrecision = 1000;

        public int GoldMin { get; set; }

        public double OneGoldInCashMin { get; set; }

        public int GoldMax { get; set; }

        public double OneGoldInCashMax { get; set; }

        internal int GetCashMin()
        {
            // A gold bound of 1 or less sets the cash endpoint to 1.
            if (GoldMin <= 1)
                return 1;

            var cashMin = GoldMin * OneGoldInCashMin;
            if (cashMin < CashPrecision)
                return (int)System.Math.Round(cashMin);

            // Amounts of 1000 or more round to the nearest 100: 3085 becomes 3.085, then 3.1, then
            // 3100. Smaller amounts round to an integer, with midpoints going to even.
            return (int)System.Math.Round(System.Math.Round(cashMin / CashPrecision, 1) * CashPrecision);
        }

        internal int GetCashMax()
        {
            if (GoldMax <= 1)
                return 1;

            var cashMax = GoldMax * OneGoldInCashMax;
            if (cashMax < CashPrecision)
                return (int)System.Math.Round(cashMax);

            return (int)System.Math.Round(System.Math.Round(cashMax / CashPrecision, 1) * CashPrecision);
        }
    }
}
