using System;

using Dranera.Unity.Common.Networking.Rest;
using Dranera.Troopers.Client.Configuration;

/// <summary>
/// Sends an authorized POST with no content set here and maps the returned PvP progress DTO to an
/// entity, through PlayerEntitiesDtoMapper, for SynchronizeArenasEventArgs.
/// </summary>
public sealed class SynchronizeArenasOperation : AuthorizedOperation<SynchronizeArenasEventArgs>
{
	public SynchronizeArenasOperation(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler, string url)
		: base(webClient, operationsFailureHandler, offersSynchronizationHandler, url)
	{
		RestRequestType = RequestType.Post;
	}

	#region Overridings/Methods

	protected override Type GetResponseOkObjectType()
	{
		// GetSucceededArgs casts to exactly this type, so the two must change together.
		return typeof(Dranera.Troopers.Communication.ResponseOk<Dranera.Troopers.Communication.DataTransferObjects.PvPProgressDTO>);
	}

	protected override SynchronizeArenasEventArgs GetSucceededArgs(Dranera.Troopers.Communication.ResponseOk responseOk)
	{
		var dto = ((Dranera.Troopers.Communication.ResponseOk<Dranera.Troopers.Communication.DataTransferObjects.PvPProgressDTO>)responseOk).Content;
		// The mapper is called explicitly here rather than as an extension method, but the result
		// is still the entity form.
		return new SynchronizeArenasEventArgs(PlayerEntitiesDtoMapper.ToEntity(dto));
	}

	#endregion
}
