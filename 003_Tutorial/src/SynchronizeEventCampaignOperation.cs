using System;
using Dranera.Troopers.Client.Configuration;
using Dranera.Unity.Common.Configuration.UnityConfiguration;
using Dranera.Unity.Common.Networking.Rest;

/// <summary>
/// Sends an authorized POST with no content set here and maps the returned PvE progress DTO to an
/// entity for PvEProgressEventArgs, logging that the response was processed.
/// </summary>
public class SynchronizeEventCampaignOperation : AuthorizedOperation<PvEProgressEventArgs>
{
	public SynchronizeEventCampaignOperation(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler, string url)
		: base(webClient, operationsFailureHandler, offersSynchronizationHandler, url)
	{
		RestRequestType = RequestType.Post;
	}

	protected override System.Type GetResponseOkObjectType()
	{
		// GetSucceededArgs casts to exactly this type, so changing one without the other makes the
		// cast throw InvalidCastException.
		return typeof(Dranera.Troopers.Communication.ResponseOk<Dranera.Troopers.Communication.DataTransferObjects.PvEProgressDTO>);
	}

	protected override PvEProgressEventArgs GetSucceededArgs(Dranera.Troopers.Communication.ResponseOk responseOk)
	{
		var content = ((Dranera.Troopers.Communication.ResponseOk<Dranera.Troopers.Communication.DataTransferObjects.PvEProgressDTO>)responseOk).Content;

		// The log line is written before mapping, so it appears even if ToEntity then throws.
		Logger.Log("Process Synchronize Event Campaign operation response.", NetworkingLogTag);
		return new PvEProgressEventArgs(content.ToEntity());
	}
}
