/*
 * Sends an authorized POST with no request content set here, and wraps the player reward the
 * server returns in PlayerRewardReceivedEventArgs for listeners.
 */
using Dranera.Unity.Common.Networking.Rest;
using Dranera.Troopers.Client.Configuration;

public class CompleteMissionInstantlyOperation : AuthorizedOperation<PlayerRewardReceivedEventArgs>
{
	public CompleteMissionInstantlyOperation(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler, string url)
		: base(webClient, operationsFailureHandler, offersSynchronizationHandler, url)
	{
		RestRequestType = RequestType.Post;
	}

	/// <summary>
	/// GetSucceededArgs casts to exactly this type, so the two must be changed together or the cast
	/// throws InvalidCastException.
	/// </summary>
	protected override System.Type GetResponseOkObjectType()
	{
		return typeof(Dranera.Troopers.Communication.ResponseOk<Dranera.Troopers.Common.PlayerReward>);
	}

	protected override PlayerRewardReceivedEventArgs GetSucceededArgs(Dranera.Troopers.Communication.ResponseOk responseOk)
	{
		// The reward is passed on as received, with no ToEntity mapping as other operations here
		// do.
		var content = ((Dranera.Troopers.Communication.ResponseOk<Dranera.Troopers.Common.PlayerReward>)responseOk).Content;
		return new PlayerRewardReceivedEventArgs(content);
	}
}
