/*
 * Authorized operation that collects the arena ranking reward. It sets the request type to Post
 * and names ResponseOk<ArenaRanksHistoryDTO> as the success response type. On success it maps that
 * content through ArenaEntitiesDtoMapper into ArenaBestRankData, which it wraps in
 * CollectArenaRankingRewardEventArgs.
 */
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;
using System;

public class CollectArenaRankingRewardOperation : AuthorizedOperation<CollectArenaRankingRewardEventArgs>
{
    public CollectArenaRankingRewardOperation(
        Dranera.Unity.Common.Networking.Rest.IRestClient webClient,
        ITroopersOperationsFailureHandler operationsFailureHandler,
        IOffersSynchronizationHandler offersSynchronizationHandler,
        string url)
        : base(webClient, operationsFailureHandler, offersSynchronizationHandler, url)
    {
        RestRequestType = Dranera.Unity.Common.Networking.Rest.RequestType.Post;
    }

    protected override Type GetResponseOkObjectType()
    {
        return typeof(ResponseOk<ArenaRanksHistoryDTO>);
    }

    protected override CollectArenaRankingRewardEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        // This cast works only if the response was created as the type GetResponseOkObjectType
        // returns, so the two methods must name the same generic type.
        var nextArenaRankHistoryDto = ((ResponseOk<ArenaRanksHistoryDTO>)responseOk).Content;

        var arenaBestRankData  = ArenaEntitiesDtoMapper.ToEntity(nextArenaRankHistoryDto);
        return new CollectArenaRankingRewardEventArgs(arenaBestRankData);
    }
}
