using System;
using Dranera.Unity.Common.Networking.Rest;
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;

/// <summary>
/// Posts an authorized request to explore the current mission point and maps the returned
/// exploration outcome DTO to an entity for ExploreCurrentMissionPointEventArgs. An
/// ExplorationAlreadyCompleted error is not handed to the base error handling but reported through
/// the CanceledExplorationOfCurrent event; every other error code still goes to the base.
/// </summary>
public sealed class ExploreCurrentMissionPointOperation : AuthorizedOperation<ExploreCurrentMissionPointEventArgs>
{
	public ExploreCurrentMissionPointOperation(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler, string url)
		: base(webClient, operationsFailureHandler, offersSynchronizationHandler, url)
	{
	    RestRequestType = RequestType.Post;
	}

    #region Event Publishing

    /// <summary>
    /// Raised with no arguments when the server answers ExplorationAlreadyCompleted; with no
    /// subscribers the error is dropped.
    /// </summary>
    public event Action CanceledExplorationOfCurrent;

    #endregion

	#region Overridings/Methods

	protected override Type GetResponseOkObjectType()
	{
		return typeof(ResponseOk<ExplorationOutcomeDTO>);
	}

	/// <summary>
	/// For ExplorationAlreadyCompleted the base error handling is skipped entirely, so only the
	/// event tells callers what happened.
	/// </summary>
	protected override void ProcessApiError(ResponseError responseError)
	{
	    switch (responseError.Code)
	    {
	        case ApiErrorCode.ExplorationAlreadyCompleted:
	            OnCanceledExplorationOfCurrent();
	            break;
            default:
	            base.ProcessApiError(responseError);
	            break;
	    }
	}

	protected override ExploreCurrentMissionPointEventArgs GetSucceededArgs(ResponseOk responseOk)
	{
		var dto = ((ResponseOk<ExplorationOutcomeDTO>)responseOk).Content;
		// The DTO is converted before wrapping, so listeners receive the entity form rather than
		// the transport object.
		var explorationResult = dto.ToEntity();
		return new ExploreCurrentMissionPointEventArgs(explorationResult);
	}

    #endregion

    #region Others Methods

    private void OnCanceledExplorationOfCurrent()
    {
        // Copying the delegate to a local keeps an unsubscribe between the null check and the call
        // from leaving it null.
        var handler = CanceledExplorationOfCurrent;
        if (handler != null)
        {
            handler();
        }
    }

    #endregion
}
