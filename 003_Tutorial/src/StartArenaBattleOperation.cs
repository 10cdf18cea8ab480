using System;

using Dranera.Unity.Common.Networking.Rest;
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;
using Dranera.Troopers.Client.Configuration;

/// <summary>
/// Posts battle wave setup data as an authorized request and maps the returned arena battle result
/// to an entity for StartBattleEventArgs.
/// </summary>
public sealed class StartArenaBattleOperation : AuthorizedOperation<StartBattleEventArgs>
{
	public StartArenaBattleOperation(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler, string url, SetupBattleWaveData battleWaveData)
		: base(webClient, operationsFailureHandler, offersSynchronizationHandler, url)
	{
		RestRequestType = RequestType.Post;
		// The wave data is converted to a DTO once, at construction, and that DTO is what the
		// request later sends.
		SetRequestContent(BattleEntitiesDtoMapper.ToDto(battleWaveData));
	}

	#region Overridings/Methods

	protected override Type GetResponseOkObjectType()
	{
		// GetSucceededArgs casts to exactly this type, so the two must change together.
		return typeof(Dranera.Troopers.Communication.ResponseOk<Dranera.Troopers.Communication.DataTransferObjects.ArenaBattleResultDTO>);
	}

	protected override StartBattleEventArgs GetSucceededArgs(Dranera.Troopers.Communication.ResponseOk responseOk)
	{
		var dto = ((Dranera.Troopers.Communication.ResponseOk<Dranera.Troopers.Communication.DataTransferObjects.ArenaBattleResultDTO>)responseOk).Content;
		// The result is mapped before wrapping, so listeners get the entity form rather than the
		// DTO.
		return new StartBattleEventArgs(dto.ToEntity());
	}

	#endregion
}
