/*
 * Authorized GET operation for the arena leaderboard. It declares
 * ResponseOk<IEnumerable<ArenaPlayerStats>> as the success type and wraps the content in
 * GetArenaLeaderboardEventArgs, which copies it into a list.
 */
using System;
using System.Collections.Generic;
using Dranera.Troopers.Common;
using Dranera.Troopers.Communication;
using Dranera.Unity.Common.Networking.Rest;

public sealed class GetArenaLeaderboardOperation : AuthorizedOperation<GetArenaLeaderboardEventArgs>
{
    public GetArenaLeaderboardOperation(
        IRestClient webClient,
        ITroopersOperationsFailureHandler operationsFailureHandler,
        IOffersSynchronizationHandler offersSynchronizationHandler,
        string url)
        : base(webClient, operationsFailureHandler, offersSynchronizationHandler, url)
    {
        RestRequestType = RequestType.Get;
    }

    protected override Type GetResponseOkObjectType()
    {
        return typeof(ResponseOk<IEnumerable<ArenaPlayerStats>>);
    }

    protected override GetArenaLeaderboardEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        // The cast must match GetResponseOkObjectType; a null Content would make the args
        // constructor throw, because new List over null throws ArgumentNullException.
        var leaderboard = ((ResponseOk<IEnumerable<ArenaPlayerStats>>)responseOk).Content;

        var args = new GetArenaLeaderboardEventArgs(leaderboard);
        return args;
    }
}
