/*
 * Sends an authorized POST with no content set here and wraps the returned player reward,
 * unmapped, in OpenChestOperationEventArgs.
 */
using System;
using Dranera.Unity.Common.Networking.Rest;
using Dranera.Troopers.Communication;

public sealed class OpenChestOperation : AuthorizedOperation<OpenChestOperationEventArgs>
{
	public OpenChestOperation(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler, string url)
		: base(webClient, operationsFailureHandler, offersSynchronizationHandler, url)
	{
		RestRequestType = RequestType.Post;
	}

	#region Overridings/Methods

	protected override Type GetResponseOkObjectType()
	{
		// GetSucceededArgs casts to exactly this type, so the two must change together or the cast
		// throws InvalidCastException.
		return typeof(ResponseOk<Dranera.Troopers.Common.PlayerReward>);
	}

	protected override OpenChestOperationEventArgs GetSucceededArgs(ResponseOk responseOk)
	{
		var content = ((ResponseOk<Dranera.Troopers.Common.PlayerReward>)responseOk).Content;
		return new OpenChestOperationEventArgs(content);
	}

	#endregion
}
