/*
 * Offer state: whether the gold offer was accepted and which offers are visible.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class OfferProgressDTO
    {
        public bool IsGoldOfferAccepted { get; set; }

        public IEnumerable<OfferDTO> VisibleOffers { get; set; }
    }
}
