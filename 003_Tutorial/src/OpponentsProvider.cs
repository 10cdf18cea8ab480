/*
 * Fetches arena opponents from the server, keeps the returned list as a queue and exposes one
 * current opponent at a time. RequestOpponent serves the current opponent while the cache is
 * valid. RerollOpponent moves to the next queued opponent and asks the server for a new list once
 * the queue is empty. Both report through OpponentLoaded or OpponentFailedToLoad.
 * FightWithCurrentOpponent raises OpponentChosen, so its listener can fill the shared
 * PvPBattleProvider before it is returned.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Dranera.Troopers.Common;
using Dranera.Unity.Common.Core;

public sealed class OpponentsProvider : IArenaOpponentsProvider
{
    private readonly IArenaComponent networkComponent;
    /// <summary>
    /// Its change timestamp invalidates the cache, so any change after the opponents were fetched
    /// forces a new fetch.
    /// </summary>
    private readonly IChangeableItem observedItem;
    private readonly PvPBattleProvider pvpBattleProvider;
    private int? totalRank;
    private string arenaId;
    private string arenaConfigurationId;
    private Queue<ArenaOpponentData> arenaOpponents;
    private DateTime cacheTimeStamp;
    private ArenaOpponent currentOpponent;

    public OpponentsProvider(
        PvPBattleProvider pvpBattleProvider, IChangeableItem observedItem, IArenaComponent networkComponent)
    {
        this.pvpBattleProvider = pvpBattleProvider;
        this.networkComponent = networkComponent;
        this.observedItem = observedItem;
    }

    public event Action<ArenaOpponent> OpponentChosen;

    public string CurrentOpponentId
    {
        // Requires a current opponent. None exists before the first successful load or after
        // Update switches arena.
        get { return currentOpponent.Id; }
    }

    private bool IsObservedItemNotChanged
    {
        // Compares the cache's server-time stamp with the observed item's last change, and equal
        // times still count as unchanged.
        get { return cacheTimeStamp >= observedItem.LastChangeTimeStamp; }
    }

    private bool RequiredOpponentCached
    {
        get { return currentOpponent != null && IsObservedItemNotChanged; }
    }

    public event Action<ArenaOpponent> OpponentLoaded;

    public event Action OpponentFailedToLoad;

    public PvPBattleProvider FightWithCurrentOpponent()
    {
        // Listeners run synchronously, so the returned battle provider already holds whatever they
        // set.
        OnOpponentChosen(currentOpponent);
        return this.pvpBattleProvider;
    }

    public void RequestOpponent()
    {
        if (RequiredOpponentCached)
        {
            OnOpponentLoaded(currentOpponent);
        }
        else
        {
            GetOpponentsOperation getOpponentsOperation = networkComponent.GetOpponents(arenaId);
            getOpponentsOperation.Succeeded += GetOpponents_Succeeded;
            getOpponentsOperation.Failed += this.OnOpponentFailedToLoad;
            getOpponentsOperation.Send();
        }
    }

    public void RerollOpponent()
    {
        // Queued opponents are used first without contacting the server; only an empty queue
        // triggers a server reroll.
        if (arenaOpponents.Any())
        {
            this.currentOpponent = new ArenaOpponent(arenaOpponents.Dequeue(), this.arenaConfigurationId);
            OnOpponentLoaded(currentOpponent);
        }
        else
        {
            GetOpponentsOperation rerollOpponentsOperation = networkComponent.RerollOpponents(arenaId);
            rerollOpponentsOperation.Succeeded += RerollOpponents_Succeeded;
            rerollOpponentsOperation.Failed += this.OnOpponentFailedToLoad;
            rerollOpponentsOperation.Send();
        }
    }

    public void Update(string arenaId, string arenaConfigurationId, int? totalRank)
    {
        // Switching to another arena drops the current opponent, so the next RequestOpponent
        // fetches from the server.
        if (this.arenaId != arenaId)
        {
            this.currentOpponent = null;
        }

        this.arenaId = arenaId;
        this.arenaConfigurationId = arenaConfigurationId;
        this.totalRank = totalRank;
    }

    public IEnumerable<SoldierRank> GetChosenOpponentSoldiersRanks()
    {
        return this.currentOpponent != null ? this.currentOpponent.SoldiersRanks : new SoldierRank[0];
    }

    public int GetChosenOpponentSquadRating()
    {
        // Returns 0 when there is no current opponent, and the reward calculation then uses 0 as
        // the opponent rating.
        return this.currentOpponent != null ? this.currentOpponent.FightingSquad.SquadRating : 0;
    }

    private void GetOpponents_Succeeded(GetOpponentsEventArgs e)
    {
        this.ProcessServerResponse(e);
    }

    private void RerollOpponents_Succeeded(GetOpponentsEventArgs e)
    {
        this.ProcessServerResponse(e);
    }

    private void ProcessServerResponse(GetOpponentsEventArgs e)
    {
        // An empty list raises neither OpponentLoaded nor OpponentFailedToLoad, so listeners get
        // no response at all.
        if (e.ArenaOpponentData.Any())
        {
            this.CacheArenaOpponents(e.ArenaOpponentData);
            OnOpponentLoaded(currentOpponent);
        }
    }

    private void CacheArenaOpponents(IEnumerable<ArenaOpponentData> opponents)
    {
        // The first opponent becomes current and the rest stay queued for rerolls. The cache
        // timestamp is set only here, not when a reroll takes from the queue.
        this.arenaOpponents = new Queue<ArenaOpponentData>(opponents);
        this.cacheTimeStamp = ServerTime.UtcNow;
        this.currentOpponent = new ArenaOpponent(this.arenaOpponents.Dequeue(), this.arenaConfigurationId);
    }

    private void OnOpponentChosen(ArenaOpponent opponent)
    {
        Action<ArenaOpponent> handler = OpponentChosen;
        if (handler != null)
        {
            handler(opponent);
        }
    }

    private void OnOpponentLoaded(ArenaOpponent opponent)
    {
        Action<ArenaOpponent> handler = this.OpponentLoaded;
        if (handler != null)
        {
            handler(opponent);
        }
    }

    private void OnOpponentFailedToLoad()
    {
        Action handler = this.OpponentFailedToLoad;
        if (handler != null)
        {
            handler();
        }
    }
}
