using System;
using Dranera.Troopers.Client.Configuration;
using Dranera.Unity.Common.Configuration.UnityConfiguration;
using Dranera.Unity.Common.Networking.Rest;
using Dranera.Troopers.Communication.DataTransferObjects;
using Dranera.Troopers.Communication;

/// <summary>
/// Fetches offer progress with an authorized GET, unlike the POST used by the other
/// synchronizations, and maps the returned DTO to an entity for OfferProgressEventArgs.
/// </summary>
public class SynchronizeOffersOperation : AuthorizedOperation<OfferProgressEventArgs>
{
	public SynchronizeOffersOperation(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler, string url)
		: base(webClient, operationsFailureHandler, offersSynchronizationHandler, url)
	{
		RestRequestType = RequestType.Get;
	}

	protected override System.Type GetResponseOkObjectType()
	{
		// GetSucceededArgs casts to exactly this type, so the two must change together.
		return typeof(Dranera.Troopers.Communication.ResponseOk<OfferProgressDTO>);
	}

	protected override OfferProgressEventArgs GetSucceededArgs(Dranera.Troopers.Communication.ResponseOk responseOk)
	{
		var content = ((Dranera.Troopers.Communication.ResponseOk<OfferProgressDTO>)responseOk).Content;

		// Logged before mapping, so the line appears even if ToEntity throws.
		Logger.Log("Process Synchronize Offers Progress operation response.", NetworkingLogTag);

		return new OfferProgressEventArgs(content.ToEntity());
	}
}
