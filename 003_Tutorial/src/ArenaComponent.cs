/*
 * Creates the PvP arena request operations: entering an arena, submitting a squad, fetching or
 * rerolling opponents, starting a battle, synchronizing arenas, reading a leaderboard and
 * collecting a ranking reward. Each method logs under the NETWORKING category and builds a URL
 * from the current server address, mostly with the arena id in the path. It then passes the web
 * client, the cast failure handler and the offers handler to a new operation and returns that
 * operation without sending it. All operations share the same two handlers held by this component.
 */
using Dranera.Troopers.Common;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;
using System;
using System.Collections.Generic;

public sealed class ArenaComponent : RestComponent, IArenaComponent
{
    /// <summary>
    /// Offers handler that every operation from this component receives; it is assigned once, in
    /// the constructor.
    /// </summary>
    private IOffersSynchronizationHandler offersSynchronizationHandler;

    public ArenaComponent(IRestClient webClient, IBaseOperationsFailureHandler operationsFailureHandler, IOffersSynchronizationHandler offersSynchronizationHandler) :
        base(webClient, operationsFailureHandler)
    {
        this.offersSynchronizationHandler = offersSynchronizationHandler;
    }

    /// <summary>
    /// The constructor takes the broader IBaseOperationsFailureHandler, so this cast throws
    /// InvalidCastException when the base class's handler does not also implement
    /// ITroopersOperationsFailureHandler.
    /// </summary>
    private ITroopersOperationsFailureHandler PocketTroopsOperationsFailureHandler
    {
        get
        {
            return (ITroopersOperationsFailureHandler)this.OperationsFailureHandler;
        }
    }

    /// <summary>
    /// Read from GameContext on every access, so each URL reflects the server address of the game
    /// current at call time, and a null game fails here.
    /// </summary>
    private Game Game
    {
        get
        {
            return GameContext.Game;
        }
    }

    #region IArenaComponent impelemntation

    public IAsyncOperation<EventArgs> EnterArena(string arenaId)
    {
        Logger.Log("Create ENTER ARENA operation.", "NETWORKING");

        // Run time:
        var urlFormat = Game.ServerUrl + "/api/pvp/arena/{0}/enter";
        // Example: arenaId "a1" gives ServerUrl + "/api/pvp/arena/a1/enter". A null arenaId is
        // formatted as an empty string, giving ".../arena//enter".
        var url = string.Format(urlFormat, arenaId);

        // Create synchronization operation object.
        return new NoResponseDataOnSuccessOperation(
            this.WebClient,
            PocketTroopsOperationsFailureHandler,
            offersSynchronizationHandler,
            url,
            RequestType.Post);
    }

    public IAsyncOperation<EventArgs> SetupSquad(string arenaId, Dictionary<int, int> squadSoldiers)
    {
        Logger.Log("Create SETUP SQUAD operation.", "NETWORKING");

        // Run time:
        var urlFormat = Game.ServerUrl + "/api/pvp/arena/{0}/squad/setup";
        var url = string.Format(urlFormat, arenaId);

        // The caller's dictionary becomes the body as it is, with no check or conversion here.
        var requestData = squadSoldiers;

        // Create synchronization operation object.
        var setupSquadOperation = new NoResponseDataOnSuccessOperation(
            this.WebClient,
            PocketTroopsOperationsFailureHandler,
            offersSynchronizationHandler,
            url,
            RequestType.Post);

        // The body is attached before the operation is returned, so callers receive it with
        // content already set.
        setupSquadOperation.SetRequestContent(requestData);

        return setupSquadOperation;
    }

    /// <summary>
    /// Returns the same operation type as RerollOpponents; only the HTTP method (GET here) and the
    /// path differ.
    /// </summary>
    public GetOpponentsOperation GetOpponents(string arenaId)
    {
        Logger.Log("Create GET OPPONENTS operation.", "NETWORKING");

        // Run time:
        var urlFormat = Game.ServerUrl + "/api/pvp/arena/{0}/opponents";
        var url = string.Format(urlFormat, arenaId);

        // Create synchronization operation object.
        return new GetOpponentsOperation(RequestType.Get, this.WebClient, PocketTroopsOperationsFailureHandler, offersSynchronizationHandler, url);
    }

    /// <summary>
    /// Sends POST to the reroll path and shares GetOpponentsOperation with the plain fetch.
    /// </summary>
    public GetOpponentsOperation RerollOpponents(string arenaId)
    {
        Logger.Log("Create REROLL OPPONENTS operation.", "NETWORKING");

        // Run time:
        var urlFormat = Game.ServerUrl + "/api/pvp/arena/{0}/opponents/reroll";
        var url = string.Format(urlFormat, arenaId);

        // Create synchronization operation object.
        return new GetOpponentsOperation(RequestType.Post, this.WebClient, PocketTroopsOperationsFailureHandler, offersSynchronizationHandler, url);
    }

    public StartArenaBattleOperation StartBattle(string arenaId, string opponentId, SetupBattleWaveData battleWaveData)
    {
        Logger.Log("Create START BATTLE operation.", "NETWORKING");

        // Run time:
        var urlFormat = Game.ServerUrl + "/api/pvp/arena/{0}/battle/{1}";
        // There are two placeholders, arenaId then opponentId: "a1" and "p9" give
        // .../arena/a1/battle/p9. The wave data goes to the operation constructor as it is,
        // whereas the mission wave setup converts it to a DTO first.
        var url = string.Format(urlFormat, arenaId, opponentId);

        // Create synchronization operation object.
        var startBattleOperation = new StartArenaBattleOperation(this.WebClient, PocketTroopsOperationsFailureHandler, offersSynchronizationHandler, url, battleWaveData);

        return startBattleOperation;
    }

    /// <summary>
    /// The URL has no placeholder, so no arena id is needed.
    /// </summary>
    public SynchronizeArenasOperation SynchronizeArenas()
    {
        Logger.Log("Create SYNCRONIZE ARENAS operation.", "NETWORKING");

        // Run time:
        var url = Game.ServerUrl + "/api/pvp/arenas/synchronize";

        // Create synchronization operation object.
        var synchronizeArenasOperation = new SynchronizeArenasOperation(this.WebClient, PocketTroopsOperationsFailureHandler, offersSynchronizationHandler, url);

        return synchronizeArenasOperation;
    }

    public GetArenaLeaderboardOperation GetArenaLeaderboard(string arenaId)
    {
        Logger.Log("Create GET LEADERBOARD operation.", "NETWORKING");

        // Run time:
        var urlFormat = Game.ServerUrl + "/api/pvp/arena/{0}/leaderboard";
        // The leaderboard path takes only the arena id, in the same way as the other per-arena
        // requests.
        var url = string.Format(urlFormat, arenaId);

        // Create synchronization operation object.
        return new GetArenaLeaderboardOperation(this.WebClient, PocketTroopsOperationsFailureHandler, offersSynchronizationHandler, url);
    }

    public CollectArenaRankingRewardOperation CollectArenaRankingReward(string arenaId)
    {
        Logger.Log("Create COLLECT RANKING REWARD operation.", "NETWORKING");

        // Run time:
        var urlFormat = Game.ServerUrl + "/api/pvp/arena/{0}/reward/collect";
        // The reward path for an arena, e.g. "a1" gives .../arena/a1/reward/collect, posted
        // through CollectArenaRankingRewardOperation.
        var url = string.Format(urlFormat, arenaId);

        // Create synchronization operation object.
        var operation = new CollectArenaRankingRewardOperation(this.WebClient, PocketTroopsOperationsFailureHandler, offersSynchronizationHandler, url);

        return operation;
    }
    #endregion
}
