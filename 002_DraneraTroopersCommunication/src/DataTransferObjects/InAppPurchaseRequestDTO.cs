using System.Collections.Generic;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    /// <summary>
    /// A store purchase to confirm: the store's receipt properties by name (Constants'
    /// PurchaseRequestKey* names).
    /// </summary>
    public class InAppPurchaseRequestDTO
    {
        public InAppPurchaseRequestDTO()
        {
            PurchaseProperties = new Dictionary<string, string>();
        }

        public IDictionary<string, string> PurchaseProperties { get; set; }
    }
}
