/*
 * Authorized GET operation that fetches a player profile. It declares
 * ResponseOk<PlayerProfileData> as the success response type and passes that content straight into
 * PlayerProfileReceivedEventArgs without mapping it.
 */
using Dranera.Troopers.Client.Configuration;
using Dranera.Unity.Common.Configuration.UnityConfiguration;
using Dranera.Unity.Common.Networking.Rest;

public class GetPlayerProfileOperation : AuthorizedOperation<PlayerProfileReceivedEventArgs>
{
	public GetPlayerProfileOperation(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler, string url)
		: base(webClient, operationsFailureHandler, offersSynchronizationHandler, url)
	{
		RestRequestType = RequestType.Get;
	}

	protected override System.Type GetResponseOkObjectType()
	{
		return typeof(Dranera.Troopers.Communication.ResponseOk<Dranera.Troopers.Common.PlayerProfileData>);
	}

	protected override PlayerProfileReceivedEventArgs GetSucceededArgs(Dranera.Troopers.Communication.ResponseOk responseOk)
	{
		// The downcast succeeds only because the response object was built from the type returned
		// by GetResponseOkObjectType above; change both together.
		var content = ((Dranera.Troopers.Communication.ResponseOk<Dranera.Troopers.Common.PlayerProfileData>)responseOk).Content;
		return new PlayerProfileReceivedEventArgs(content);
	}
}
