using System;

using Dranera.Unity.Common.Networking.Rest;
using Dranera.Troopers.Client.Configuration;

/// <summary>
/// Asks, without authorization, for the server address this client should use, deserializing the
/// body straight into ServerUrlData rather than a ResponseOk wrapper. Error bodies stay raw
/// strings, and a NotFound or Conflict status is treated as a deprecated client and routed to the
/// failure handler's new-version path; other statuses go to the base handling. The resulting
/// address, production flag and compression threshold are logged before being wrapped in
/// ServerUrlEventArgs.
/// </summary>
public sealed class GetServerUrlOperation : BaseOperation<ServerUrlEventArgs>
{

	public GetServerUrlOperation(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, string url)
		: base(webClient, operationsFailureHandler, url, new TroopersSerializer())
	{
		RestRequestType = RequestType.Get;
	}

	#region Overridings/Methods

	/// <summary>
	/// Returning the raw text means error bodies are not parsed and need not match any error DTO.
	/// </summary>
	protected override object DeserializeResponseError(string responseString)
	{
		return responseString;
	}

	protected override Type GetResponseOkObjectType()
	{
		return typeof(ServerUrlData);
	}

	protected override void ProcessResponseError(ResponseErrorHandleResult errorHandleResult)
	{
		switch (errorHandleResult.Response.StatusCode)
		{
			// Both statuses are handled alike, as a client too old for the server.
			case HttpStatusCode.NotFound:
			case HttpStatusCode.Conflict:
				Logger.LogWarning("Server URL is not found. The client version is deprecated. The client should be updated.");
				HandleNewClientVersionAvailable();
				break;

			default:
				base.ProcessResponseError(errorHandleResult);
				break;
		}
	}

	protected override ServerUrlEventArgs ProcessResponseOk(object response)
	{
		// The cast matches GetResponseOkObjectType, which names ServerUrlData itself, not a
		// ResponseOk of it.
		var responseContent = ((ServerUrlData)response);
		Logger.Log(string.Format("Process GET SERVER URL operation response. Uri: {0}, IsProduction {1}, CompressRequestContentSizeThreshold: {2}",
		                         responseContent.Uri,
		                         responseContent.IsProduction,
		                         responseContent.CompressRequestContentSizeThreshold), NetworkingLogTag);

		return new ServerUrlEventArgs(responseContent);
	}

	#endregion

	#region Others Methods

	private void HandleNewClientVersionAvailable()
	{
		// The cast assumes OperationsFailureHandler holds an ITroopersOperationsFailureHandler, as
		// passed to the constructor; any other type would throw InvalidCastException.
		var handler = (ITroopersOperationsFailureHandler)OperationsFailureHandler;
		handler.HandleNewClientVersionIsAvailable();
	}

	#endregion
}
