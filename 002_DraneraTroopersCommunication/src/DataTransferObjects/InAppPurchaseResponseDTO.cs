/*
 * Returns gold with the purchase count and USD total, the same fields PlayerDTO carries.
 */
using Dranera.Troopers.Common;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class InAppPurchaseResponseDTO
    {
        public int Gold { get; set; }

        public int IAPCount { get; set; }

        public decimal IAPTotalUSD { get; set; }
    }
}
