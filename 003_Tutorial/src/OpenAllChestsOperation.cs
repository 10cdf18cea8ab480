using Dranera.Unity.Common.Networking.Rest;

/// <summary>
/// Sends an authorized POST with no content set here and wraps the returned player reward,
/// unmapped, in OpenChestOperationEventArgs.
/// </summary>
public sealed class OpenAllChestsOperation : AuthorizedOperation<OpenChestOperationEventArgs>
{
	public OpenAllChestsOperation(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler, string url)
		: base(webClient, operationsFailureHandler, offersSynchronizationHandler, url)
	{
		RestRequestType = RequestType.Post;
	}

	protected override System.Type GetResponseOkObjectType()
	{
		// Same response type and args as the single-chest operation, so only the URL passed in
		// tells the two requests apart.
		return typeof(Dranera.Troopers.Communication.ResponseOk<Dranera.Troopers.Common.PlayerReward>);
	}

	protected override OpenChestOperationEventArgs GetSucceededArgs(Dranera.Troopers.Communication.ResponseOk responseOk)
	{
		// A null content is passed on as is, since nothing here checks it.
		var content = ((Dranera.Troopers.Communication.ResponseOk<Dranera.Troopers.Common.PlayerReward>)responseOk).Content;
		return new OpenChestOperationEventArgs(content);
	}
}
