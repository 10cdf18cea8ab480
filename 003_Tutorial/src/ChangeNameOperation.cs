/*
 * Sends the new name as the body of an authorized POST, logs the name the server sends back, and
 * returns that name as the operation's result.
 */
using Dranera.Unity.Common.Networking.Rest;
using Dranera.Troopers.Communication;

public sealed class ChangeNameOperation : AuthorizedOperation<string>
{
	public ChangeNameOperation(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler, string url, string name)
		: base(webClient, operationsFailureHandler, offersSynchronizationHandler, url)
	{
		SetRequestContent(name);
		RestRequestType = RequestType.Post;
	}

	protected override System.Type GetResponseOkObjectType()
	{
		return typeof(ResponseOk<string>);
	}

	/// <summary>
	/// The result comes from the server response, not from the name given to the constructor; the
	/// cast holds only while GetResponseOkObjectType names ResponseOk of string.
	/// </summary>
	protected override string GetSucceededArgs(ResponseOk responseOk)
	{
		var content = ((ResponseOk<string>)responseOk).Content;

		Logger.Log(string.Format("Process CHANGE NAME operation response. Result name: {0}.", content), NetworkingLogTag);

		return content;
	}
}
