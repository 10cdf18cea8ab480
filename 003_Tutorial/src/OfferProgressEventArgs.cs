/*
 * Wraps an OfferProgressData snapshot, holding the offer list and the gold-offer flag, in an
 * EventArgs subclass.
 */
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;
using System;
using Dranera.Troopers.Common;

public class OfferProgressEventArgs : EventArgs
{
    public OfferProgressEventArgs(OfferProgressData offerProgress)
    {
        OfferProgress = offerProgress;
    }

    public OfferProgressData OfferProgress { get; private set; }
}
