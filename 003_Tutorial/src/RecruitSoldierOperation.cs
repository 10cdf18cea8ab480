using System;
using Dranera.Unity.Common.Networking.Rest;
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;

/// <summary>
/// Sends an authorized POST with no content set here and maps the single returned recruitment
/// result to an entity for RecruitSoldiersSucceededEventArgs.
/// </summary>
public sealed class RecruitSoldierOperation : AuthorizedOperation<RecruitSoldiersSucceededEventArgs>
{
	public RecruitSoldierOperation(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler, string url)
		: base(webClient, operationsFailureHandler, offersSynchronizationHandler, url)
	{
		RestRequestType = RequestType.Post;
	}

	#region Overridings/Methods

	protected override Type GetResponseOkObjectType()
	{
		return typeof(ResponseOk<SoldierRecruitmentResultDTO>);
	}

	protected override RecruitSoldiersSucceededEventArgs GetSucceededArgs(ResponseOk responseOk)
	{
		var data = ((ResponseOk<SoldierRecruitmentResultDTO>)responseOk).Content;
		// Wrapping the one result in an array lets both recruit operations share the args type;
		// the flag is true here, false for the recruit-all case.
		return new RecruitSoldiersSucceededEventArgs(new [] { data.ToEntity() }, true);
	}

	#endregion
}
