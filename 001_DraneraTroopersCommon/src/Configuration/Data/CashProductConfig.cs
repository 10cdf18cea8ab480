/*
 * Holds a cash product's identifier and its price in gold.
 */
namespace Dranera.Troopers.Common.Configuration.Data
{
    public class CashProductConfig
    {
        public string Id { get; set; }

        public int PriceGold { get; set; }
    }
}
