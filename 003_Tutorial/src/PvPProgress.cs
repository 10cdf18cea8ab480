using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Unity.Scheduler;

/// <summary>
/// The player's arenas and best arena rank. An arena is open while its countdown runs; when a
/// countdown ends, the arenas are synchronized with the server, which opens the next ones.
/// </summary>
public sealed class PvPProgress : IHasRunnables
{
    private readonly Player player;
    private readonly IArenaComponent arenaComponent;
    private readonly List<Arena> arenas = new List<Arena>();

    private bool isSynchronizing;

    public PvPProgress(Player player, IArenaComponent arenaComponent)
    {
        AssertUtils.NotNull(player, "player");
        AssertUtils.NotNull(arenaComponent, "arenaComponent");

        this.player = player;
        this.arenaComponent = arenaComponent;
        ArenaBestRankData = new ArenaBestRankData();
    }

    public event Action Updated;

    public IList<IArena> Arenas
    {
        get { return arenas.Cast<IArena>().ToList(); }
    }

    /// <summary>
    /// The arenas whose countdown still runs.
    /// </summary>
    public IList<IArena> OpenArenas
    {
        get { return arenas.Where(arena => arena.CountdownTimer.IsInProgress).Cast<IArena>().ToList(); }
    }

    public ArenaBestRankData ArenaBestRankData { get; private set; }

    /// <summary>
    /// Updates the arenas that the player has (an arena keeps its object, and so its listeners,
    /// across updates), adds new ones and drops those that the server no longer sends.
    /// </summary>
    public void Update(PvPProgressData progressData)
    {
        AssertUtils.NotNull(progressData, "progressData");

        ArenaBestRankData = progressData.ArenaBestRankData ?? new ArenaBestRankData();

        var arenasData = progressData.Arenas ?? Enumerable.Empty<ArenaProgressData>();
        var updatedArenas = new List<Arena>();
        foreach (var arenaData in arenasData)
        {
            var arena = arenas.FirstOrDefault(item => item.ArenaConfigurationId == arenaData.ConfigurationId);
            if (arena == null)
            {
                arena = new Arena(new GameConfigProvider().PvPConfiguration, player, arenaComponent, arenaData);
            }
            else
            {
                arena.CountdownTimer.ProcessCompleted -= ArenaCountdownTimer_ProcessCompleted;
                arena.Update(arenaData);
            }

            // Each update gives the arena a new countdown.
            arena.CountdownTimer.ProcessCompleted += ArenaCountdownTimer_ProcessCompleted;
            updatedArenas.Add(arena);
        }

        foreach (var droppedArena in arenas.Except(updatedArenas))
        {
            droppedArena.CountdownTimer.ProcessCompleted -= ArenaCountdownTimer_ProcessCompleted;
        }

        arenas.Clear();
        arenas.AddRange(updatedArenas);
        OnUpdated();
    }

    public IEnumerable<IRunnable> GetRunnables()
    {
        return arenas.Select(arena => arena.CountdownTimer).Where(timer => timer.IsInProgress).Cast<IRunnable>().ToList();
    }

    private void SynchronizeArenas()
    {
        if (isSynchronizing)
        {
            return;
        }

        isSynchronizing = true;
        var operation = arenaComponent.SynchronizeArenas();
        operation.Succeeded += SynchronizeArenas_Succeeded;
        operation.Send();
    }

    private void SynchronizeArenas_Succeeded(SynchronizeArenasEventArgs e)
    {
        isSynchronizing = false;
        Update(e.PvPProgressData);
    }

    private void ArenaCountdownTimer_ProcessCompleted(Runnable countdownTimer)
    {
        SynchronizeArenas();
    }

    private void OnUpdated()
    {
        var handler = Updated;
        if (handler != null)
        {
            handler();
        }
    }
}
