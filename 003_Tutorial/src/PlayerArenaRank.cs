using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;

/// <summary>
/// The player's rank in an arena and its season reward. When the season's results are calculated,
/// a ranked player who entered the arena and scored enough collects the reward of the bracket that
/// holds the rank, once; the server then starts the next season, which the arenas' synchronization
/// brings.
/// </summary>
public sealed class PlayerArenaRank : IPlayerArenaRank
{
    private readonly Arena arena;
    private readonly PvPConfiguration configuration;
    private readonly IArenaComponent arenaComponent;
    private readonly Player player;

    private ArenaRank rank;
    private bool isRankingRewardCollected;
    private bool hasCalculatedResults;

    public PlayerArenaRank(Arena arena, PvPConfiguration configuration, IArenaComponent arenaComponent, Player player)
    {
        AssertUtils.NotNull(arena, "arena");
        AssertUtils.NotNull(configuration, "configuration");
        AssertUtils.NotNull(arenaComponent, "arenaComponent");
        AssertUtils.NotNull(player, "player");

        this.arena = arena;
        this.configuration = configuration;
        this.arenaComponent = arenaComponent;
        this.player = player;
        rank = new ArenaRank(arena.ArenaConfigurationId);
    }

    public event Action RankChanged;

    public string ArenaConfigurationId
    {
        get { return arena.ArenaConfigurationId; }
    }

    public bool IsPlayerRanked
    {
        get { return rank.IsPlayerRanked; }
    }

    public bool IsPlayerInLeaderboard
    {
        get { return rank.IsPlayerInLeaderboard; }
    }

    public int? CurrentRank
    {
        get { return rank.CurrentRank; }
    }

    public int? MaxArenaRankValue
    {
        get { return rank.MaxArenaRankValue; }
    }

    public int RelativeRank
    {
        get { return rank.RelativeRank; }
    }

    public bool IsPlayerInAbsoluteRank
    {
        get { return rank.IsPlayerInAbsoluteRank; }
    }

    public string FormattedRankValue
    {
        get { return rank.FormattedRankValue; }
    }

    public int MinScoreForRankRewards
    {
        get { return configuration.GetMinScoreForRankRewards(ArenaConfigurationId); }
    }

    public bool CanTakeRankReward
    {
        get
        {
            return hasCalculatedResults && !isRankingRewardCollected && IsPlayerRanked && arena.IsEntered
                   && arena.Score >= MinScoreForRankRewards;
        }
    }

    /// <summary>
    /// The brackets of the top positions: each runs from the position after the bracket before it
    /// to its own position, e.g. positions 1 and 3 give 1..1 and 2..3.
    /// </summary>
    public IList<ArenaRankRange> AllAbsoluteRankRanges
    {
        get
        {
            var positions = configuration.GetAllAbsoluteRankRanges(ArenaConfigurationId)
                                         .OrderBy(item => item.Position)
                                         .Select(item => new KeyValuePair<int, PlayerReward>(item.Position, item.Reward));
            return CreateRanges(positions, IsPlayerInAbsoluteRank ? CurrentRank : null);
        }
    }

    /// <summary>
    /// The brackets of percents of all ranked players, for the ranks below the top positions: 50
    /// and 100 give 1..50 and 51..100.
    /// </summary>
    public IList<ArenaRankRange> AllRelativeRankRanges
    {
        get
        {
            var percents = configuration.GetAllRelativeRankRanges(ArenaConfigurationId)
                                        .OrderBy(item => item.Percent)
                                        .Select(item => new KeyValuePair<int, PlayerReward>(item.Percent, item.Reward));
            return CreateRanges(percents, IsPlayerRanked && !IsPlayerInAbsoluteRank ? RelativeRank : (int?)null);
        }
    }

    public void Update(int? currentRank, int? totalRanksCount)
    {
        rank = new ArenaRank(arena.ArenaConfigurationId, currentRank, totalRanksCount);
        OnRankChanged();
    }

    public void Update(int? currentRank, int? totalRanksCount, bool isRankingRewardCollected, bool hasCalculatedResults)
    {
        this.isRankingRewardCollected = isRankingRewardCollected;
        this.hasCalculatedResults = hasCalculatedResults;
        Update(currentRank, totalRanksCount);
    }

    /// <summary>
    /// Takes the season's reward for the player to apply, and tells the server.
    /// </summary>
    public ApplicableReward CollectRankReward()
    {
        AssertUtils.IsValidArg(CanTakeRankReward, "CanTakeRankReward", "There is no rank reward to take.");

        PlayerReward reward = configuration.GetRankingReward(ArenaConfigurationId, CurrentRank.Value, MaxArenaRankValue.Value);
        isRankingRewardCollected = true;

        var operation = arenaComponent.CollectArenaRankingReward(arena.ArenaId);
        operation.Succeeded += CollectArenaRankingReward_Succeeded;
        operation.Send();

        OnRankChanged();
        return new ApplicableReward(reward, player);
    }

    private static IList<ArenaRankRange> CreateRanges(IEnumerable<KeyValuePair<int, PlayerReward>> upperBounds, int? playerRank)
    {
        var ranges = new List<ArenaRankRange>();
        int minRank = 1;
        foreach (var upperBound in upperBounds)
        {
            bool isPlayerRange = playerRank.HasValue && playerRank.Value >= minRank && playerRank.Value <= upperBound.Key;
            ranges.Add(new ArenaRankRange(minRank, upperBound.Key, upperBound.Value, isPlayerRange));
            minRank = upperBound.Key + 1;
        }

        return ranges;
    }

    private void CollectArenaRankingReward_Succeeded(CollectArenaRankingRewardEventArgs e)
    {
        var operation = arenaComponent.SynchronizeArenas();
        operation.Succeeded += SynchronizeArenas_Succeeded;
        operation.Send();
    }

    private void SynchronizeArenas_Succeeded(SynchronizeArenasEventArgs e)
    {
        player.PvPProgress.Update(e.PvPProgressData);
    }

    private void OnRankChanged()
    {
        var handler = RankChanged;
        if (handler != null)
        {
            handler();
        }
    }
}
