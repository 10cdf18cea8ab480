using System.Collections.Generic;

using Dranera.Unity.Common.Networking.Rest;
using Dranera.Unity.Common.Networking.ModelData;
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;
using System.Linq;

/// <summary>
/// Posts the given sequence of path integers as the request body and maps each returned exploration
/// outcome DTO to an entity for MoveInMissionEventArgs.
/// </summary>
public sealed class MoveInMissionOperation : AuthorizedOperation<MoveInMissionEventArgs>
{
	public MoveInMissionOperation(IEnumerable<int> path, IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler, string url)
		: base(webClient, operationsFailureHandler, offersSynchronizationHandler, url)
	{
		RestRequestType = RequestType.Post;
		// The sequence is set as content without any check for null or empty input.
		SetRequestContent(path);
	}

	protected override System.Type GetResponseOkObjectType()
	{
		return typeof(ResponseOk<System.Collections.Generic.IEnumerable<ExplorationOutcomeDTO>>);
	}
	protected override MoveInMissionEventArgs GetSucceededArgs(ResponseOk responseOk)
	{
		var dto = ((ResponseOk<System.Collections.Generic.IEnumerable<ExplorationOutcomeDTO>>)responseOk).Content;
		// Select is lazy: as passed here, the mapping runs only when the sequence is enumerated,
		// and again on every enumeration, unlike the ToArray used for opponents.
		var explorationOutcomeDatas = dto.Select(MissionEntitiesDtoMapper.ToEntity);
		return new MoveInMissionEventArgs(explorationOutcomeDatas);
	}
}
