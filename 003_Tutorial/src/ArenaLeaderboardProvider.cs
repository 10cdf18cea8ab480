/*
 * Loads an arena's leaderboard from the server and caches it for 15 minutes of server time.
 * LeaderboardLoaded is raised either from the cache or when a request succeeds. The arena id is
 * read from the identity at every load.
 */
using System;
using System.Collections.Generic;
using Dranera.Troopers.Common;

public sealed class ArenaLeaderboardProvider
{
    private readonly TimeSpan allowedDelta = new TimeSpan(0, 15, 0);
    private readonly IArenaIdentity arenaIdentity;
    private readonly IArenaComponent networkComponent;
    private DateTime storeTimestamp;
    private IEnumerable<ArenaPlayerStats> storedLeaderboard;

    public event Action<GetArenaLeaderboardEventArgs> LeaderboardLoaded;

    public ArenaLeaderboardProvider(IArenaIdentity arenaIdentity, IArenaComponent networkComponent)
    {
        this.arenaIdentity = arenaIdentity;
        this.networkComponent = networkComponent;
    }

    private bool IsStoredLeaderboardActual
    {
        // The stored leaderboard counts as fresh only while one exists and less than 15 minutes
        // have passed. Stored 14 minutes ago it is served; stored 15 minutes ago it triggers a
        // reload.
        get { return this.storedLeaderboard != null && (ServerTime.UtcNow - this.storeTimestamp) < this.allowedDelta; }
    }

    public void RequestLeaderboard()
    {
        if (IsStoredLeaderboardActual)
        {
            OnLeaderboardLoaded(new GetArenaLeaderboardEventArgs(this.storedLeaderboard));
        }
        else
        {
            this.LoadLeaderboard();
        }
    }

    public void ForceUpdateLeaderboard()
    {
        // Clearing first means any RequestLeaderboard call made before the response arrives starts
        // its own load instead of returning the old data.
        this.storedLeaderboard = null;
        LoadLeaderboard();
    }

    private void GetArenaLeaderboard_Succeeded(GetArenaLeaderboardEventArgs args)
    {
        this.storedLeaderboard = args.Leaderboard;
        this.storeTimestamp = ServerTime.UtcNow;
        OnLeaderboardLoaded(args);
    }

    private void LoadLeaderboard()
    {
        GetArenaLeaderboardOperation arenaLeaderboardOperation =
            this.networkComponent.GetArenaLeaderboard(this.arenaIdentity.ArenaId);
        arenaLeaderboardOperation.Succeeded += this.GetArenaLeaderboard_Succeeded;
        arenaLeaderboardOperation.Send();
    }

    private void OnLeaderboardLoaded(GetArenaLeaderboardEventArgs args)
    {
        Action<GetArenaLeaderboardEventArgs> handler = this.LeaderboardLoaded;
        if (handler != null)
        {
            handler(args);
        }
    }
}
