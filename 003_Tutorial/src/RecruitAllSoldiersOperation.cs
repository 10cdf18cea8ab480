using System;
using Dranera.Unity.Common.Networking.Rest;
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;

/// <summary>
/// Sends an authorized POST with no content set here and maps the returned list of recruitment
/// result DTOs to entities for RecruitSoldiersSucceededEventArgs.
/// </summary>
public sealed class RecruitAllSoldiersOperation: AuthorizedOperation<RecruitSoldiersSucceededEventArgs>
{
	public RecruitAllSoldiersOperation(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler, string url)
		: base(webClient, operationsFailureHandler, offersSynchronizationHandler, url)
	{
		RestRequestType = RequestType.Post;
	}

	protected override Type GetResponseOkObjectType()
	{
		// Expects a sequence of results, whereas the single-recruit operation expects one result
		// object.
		return typeof(ResponseOk<System.Collections.Generic.IEnumerable<SoldierRecruitmentResultDTO>>);
	}

	protected override RecruitSoldiersSucceededEventArgs GetSucceededArgs(ResponseOk responseOk)
	{
		var data = ((ResponseOk<System.Collections.Generic.IEnumerable<SoldierRecruitmentResultDTO>>)responseOk).Content;
		// The flag passed is false here and true in the single-recruit operation, which is the
		// only difference in the args they build.
		return new RecruitSoldiersSucceededEventArgs(data.ToEntities(), false);
	}
}
