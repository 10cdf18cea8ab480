using Dranera.Unity.Common.Networking.Rest;
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;

/// <summary>
/// Sends an authorized POST with no content set here and maps the returned started mission DTO to
/// an entity for StartMissionEventArgs.
/// </summary>
public sealed class StartMissionOperation : AuthorizedOperation<StartMissionEventArgs>
{
	public StartMissionOperation(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler, string url)
		: base(webClient, operationsFailureHandler, offersSynchronizationHandler, url)
	{
		RestRequestType = RequestType.Post;
	}

	#region Overridings/Methods

	protected override System.Type GetResponseOkObjectType()
	{
		// GetSucceededArgs casts to exactly this type, so changing one without the other makes the
		// cast throw InvalidCastException.
		return typeof(ResponseOk<StartedMissionDTO>);
	}

	protected override StartMissionEventArgs GetSucceededArgs(ResponseOk responseOk)
	{
		var dto = ((ResponseOk<StartedMissionDTO>)responseOk).Content;
		return new StartMissionEventArgs(dto.ToEntity());
	}

	#endregion
}
