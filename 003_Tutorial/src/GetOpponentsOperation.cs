using System;
using System.Linq;
using UnityEngine;

using Dranera.Unity.Common.Networking.Rest;
using Dranera.Troopers.Client.Configuration;

/// <summary>
/// Requests the arena opponents with an HTTP method chosen by the caller, maps every opponent DTO
/// to an entity array for GetOpponentsEventArgs, and turns any API error into the parameterless
/// Failed event.
/// </summary>
public sealed class GetOpponentsOperation : AuthorizedOperation<GetOpponentsEventArgs>
{
	public GetOpponentsOperation(RequestType requestType, IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler, string url)
		: base(webClient, operationsFailureHandler, offersSynchronizationHandler, url)
	{
		RestRequestType = requestType;
	}

	#region Event Publishing

	/// <summary>
	/// Raised for every API error, whatever its code, and carries no details about it.
	/// </summary>
	public event Action Failed;

	#endregion

	#region Overridings/Methods

	protected override Type GetResponseOkObjectType()
	{
		return typeof(Dranera.Troopers.Communication.ResponseOk<System.Collections.Generic.IEnumerable<Dranera.Troopers.Communication.DataTransferObjects.ArenaOpponentDTO>>);
	}

	protected override GetOpponentsEventArgs GetSucceededArgs(Dranera.Troopers.Communication.ResponseOk responseOk)
	{
		var dto = ((Dranera.Troopers.Communication.ResponseOk<System.Collections.Generic.IEnumerable<Dranera.Troopers.Communication.DataTransferObjects.ArenaOpponentDTO>>)responseOk).Content;

		// ToArray maps all opponents at once, so an empty list yields an empty array; a null
		// content would make Select throw ArgumentNullException.
		var arenaOpponnentDatas = dto.Select(ArenaEntitiesDtoMapper.ToEntity).ToArray();
		return new GetOpponentsEventArgs(arenaOpponnentDatas);
	}

	/// <summary>
	/// The base ProcessApiError is never called, so no API error from this request reaches the
	/// shared failure handling.
	/// </summary>
	protected override void ProcessApiError(Dranera.Troopers.Communication.ResponseError responseError)
	{
		OnFailed();
	}


	private void OnFailed()
	{
		if (Failed != null)
		{
			Failed();
		}
	}

	#endregion
}
