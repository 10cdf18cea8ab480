/*
 * Holds one player's state in a PvP arena and routes the battle flow between the server and local
 * helpers. The constructor builds the helpers, and Update then copies server progress into them;
 * each later Update call replaces that state again. A fight runs in this order. The opponents
 * provider raises OpponentChosen, so Arena fills the shared PvPBattleProvider with both squads and
 * clears the old simulation result. StartBattle then sends the squad setup to the server. The
 * server's result updates score, win streak, milestones, rank, leaderboard and squad, and the
 * simulation and reward go to the simulation result provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Unity.Common.Core;
using Dranera.Troopers.Common.Simulation;

public sealed class Arena : IArena, IArenaIdentity
{
    /// <summary>
    /// Server gateway that is also handed to the squad, the opponents provider, the rank and the
    /// leaderboard helpers built in InitializeComponents.
    /// </summary>
    private readonly IArenaComponent arenaNetworkComponent;
    private readonly Player player;
    private readonly PvPConfiguration pvpConfiguration;
    /// <summary>
    /// Only assigned in InitializeComponents. Update and ProcessBattleResult push new rank values
    /// into it.
    /// </summary>
    private PlayerArenaRank playerRank;

    /// <summary>
    /// Recreated on every Update from the server timer value, so a caller still holding the
    /// previous object will not see the new timer.
    /// </summary>
    private Runnable countdownTimer;
    private PvPFightingSquad fightingSquad;
    private MilestonesManager milestonesManager;
    private OpponentsProvider opponentsProvider;
    private PvPBattleProvider pvpBattleProvider;
    private SimulationResultProvider simulationResultProvider;

    public Arena(PvPConfiguration pvpConfiguration, Player player, IArenaComponent arenaNetworkComponent, ArenaProgressData arenaData)
    {
        this.player = player;
        this.pvpConfiguration = pvpConfiguration;
        this.arenaNetworkComponent = arenaNetworkComponent;
        this.ArenaConfigurationId = arenaData.ConfigurationId;

        // Must run before the event subscription and before Update below, because both use the
        // helpers it creates.
        InitializeComponents(pvpConfiguration, arenaData);

        // This handler fills the battle provider's squads, so the battle provider gets its squads
        // only once an opponent is chosen.
        opponentsProvider.OpponentChosen += this.OpponentsProvider_OpponentChosen;

        Update(arenaData);
    }

    private bool CanEnterArena
    {
        get
        {
            // Entry needs all three conditions: not already entered, player level at or above the
            // configured minimum, and enough resources for ArenaEnterPrice.
            return !this.IsEntered && this.MinLevelAcquired && this.CanCoverEnterPrice;
        }
    }

    private bool CanCoverEnterPrice
    {
        get { return this.player.CanCoverPrice(ArenaEnterPrice); }
    }

    public string ArenaConfigurationId { get; private set; }

    public Price ArenaEnterPrice
    {
        get { return this.pvpConfiguration.GetArenaEnterPrice(ArenaConfigurationId); }
    }

    public IArenaOpponentsProvider ArenaOpponentsProvider
    {
        get { return this.opponentsProvider; }
    }

    public Runnable CountdownTimer
    {
        get { return this.countdownTimer; }
    }

    public PvPFightingSquad FightingSquad
    {
        get { return this.fightingSquad; }
    }

    public bool IsEntered { get; private set; }

    public bool MinLevelAcquired
    {
        // The check is inclusive, so with MinLevelRequired 10 a level-10 player qualifies.
        get { return MinLevelRequired <= player.Stats.Level; }
    }

    public int MinLevelRequired
    {
        get { return this.pvpConfiguration.GetMinLevelRequired(this.ArenaConfigurationId); }
    }

    public float Multiplier
    {
        // Depends on the current WinStreak, so it changes after every win or loss.
        // ProcessBattleResult reads it before incrementing the streak.
        get { return (float)this.pvpConfiguration.GetScoreMultiplier(this.WinStreak, this.ArenaConfigurationId); }
    }

    public int Score { get; private set; }

    public IScoreMilestonesProvider ScoreMilestonesProvider
    {
        get { return this.milestonesManager; }
    }

    public int WinStreak { get; private set; }

    public IPlayerArenaRank PlayerRank
    {
        get { return this.playerRank; }
    }

    public ArenaLeaderboardProvider LeaderboardProvider { get; private set; }

    public void EnterArena()
    {
        // Does nothing when entry is not allowed, so repeated calls after entering are ignored.
        if (CanEnterArena)
        {
            // Set before the request is sent, with no result check here. A later Update overwrites
            // it with the server's IsEntered value.
            this.IsEntered = true;
            IAsyncOperation<EventArgs> enterArenaOperation = this.arenaNetworkComponent.EnterArena(this.ArenaId);
            enterArenaOperation.Send();

            AnalyticLogger.LogPvPArenaEntry(ArenaId, this.ArenaConfigurationId);
        }
    }

    public string ArenaId { get; private set; }

    /// <summary>
    /// Overwrites all locally tracked progress with server data, including any score and win streak
    /// that ProcessBattleResult changed locally, and pushes the new values into each helper. It
    /// also resets the simulation result, so a result from an earlier battle is dropped.
    /// </summary>
    public void Update(ArenaProgressData arenaData)
    {
        this.ArenaId = arenaData.ArenaId;
        this.ArenaConfigurationId = arenaData.ConfigurationId;
        this.IsEntered = arenaData.IsEntered;
        this.Score = arenaData.Scores;
        this.countdownTimer = new CountdownTimer(arenaData.Timer);
        this.WinStreak = arenaData.WinStreak;

        this.fightingSquad.SetFighters(arenaData.PvPFightingSquadSetup);
        // OpponentsProvider drops its current opponent when this ArenaId differs from the one it
        // held.
        this.opponentsProvider.Update(ArenaId, this.ArenaConfigurationId, arenaData.TotalRankCount);
        this.milestonesManager.Update(Score, this.ArenaConfigurationId);
        this.simulationResultProvider.Reset();
        playerRank.Update(arenaData.CurrentRank, arenaData.TotalRankCount, arenaData.IsRankingRewardCollected, arenaData.HasCalculatedResults);
    }

    /// <summary>
    /// Sends the current opponent's id, so an opponent must already be loaded. The server's result
    /// arrives later through BattleLogReceived.
    /// </summary>
    public void StartBattle(SetupBattleWaveData battleWaveData)
    {
        StartArenaBattleOperation arenaBattleOperation = this.arenaNetworkComponent.StartBattle(ArenaId,
                                                                                                opponentsProvider
                                                                                                    .CurrentOpponentId,
                                                                                                battleWaveData);
        arenaBattleOperation.Succeeded += this.BattleLogReceived;
        arenaBattleOperation.Send();
    }

    private void BattleLogReceived(StartBattleEventArgs startBattleEventArgs)
    {
        this.ProcessBattleResult(startBattleEventArgs.ArenaBattleResultData);
    }

    private void OpponentsProvider_OpponentChosen(ArenaOpponent opponent)
    {
        this.UpdateBattleProvider(opponent);
        this.simulationResultProvider.Reset();

        AnalyticLogger.LogPvPBattle(ArenaId, ArenaConfigurationId, WinStreak);
    }

    private void ApplyArenaReward(ArenaReward arenaReward)
    {
        this.Score += arenaReward.Score;
        this.player.Resources.AddGloryPoints(arenaReward.GloryPoints);
    }

    /// <summary>
    /// Rates only the player's soldiers that survived, against the chosen opponent's whole squad
    /// rating and soldier ranks.
    /// </summary>
    private ArenaReward CreateBattleReward(IEnumerable<int> aliveSoldierIds)
    {
        int playerSquadRating = this.fightingSquad.GetAliveSquadSoldiersRating(aliveSoldierIds);
        int opponentSquadRating = this.opponentsProvider.GetChosenOpponentSquadRating();
        IEnumerable<SoldierRank> opponentSoldiersRanks = this.opponentsProvider.GetChosenOpponentSoldiersRanks();
        return CreateReward(this.WinStreak, playerSquadRating, opponentSquadRating, this.Multiplier, opponentSoldiersRanks);
    }

    /// <summary>
    /// Score depends on the streak and both ratings, while glory points depend only on the
    /// opponent's soldier ranks. The multiplier goes into ArenaReward, not into the score
    /// calculation.
    /// </summary>
    private ArenaReward CreateReward(int winStreak, int aliveSoldierRating, int opponentSquadRating, float multiplier, IEnumerable<SoldierRank> opponentSoldiersRanks)
    {
        int scores = this.pvpConfiguration.CalculateScoresReward(ArenaConfigurationId, winStreak, aliveSoldierRating, opponentSquadRating);
        int gloryPoints = this.pvpConfiguration.CalculateGloryPointsReward(ArenaConfigurationId, opponentSoldiersRanks);

        ArenaReward battleReward = new ArenaReward(gloryPoints, scores, multiplier);
        return battleReward;
    }

    private void InitializeComponents(PvPConfiguration configuration, ArenaProgressData arenaData)
    {
        // The fighting squad is passed to OpponentsProvider as its observed item, so changing the
        // squad invalidates the cached opponent. The leaderboard provider reads ArenaId from this
        // Arena at each load, so it follows later Update calls.
        this.milestonesManager = new MilestonesManager(configuration, this.player);
        this.simulationResultProvider = new ArenaSimulationResultProvider(this);
        this.pvpBattleProvider = new PvPBattleProvider(this.simulationResultProvider);
        this.fightingSquad = new PvPFightingSquad(player.Army, arenaData.PvPFightingSquadSetup, this.arenaNetworkComponent, this);
        this.opponentsProvider = new OpponentsProvider(this.pvpBattleProvider, this.fightingSquad, this.arenaNetworkComponent);
        this.playerRank = new PlayerArenaRank(this, configuration, this.arenaNetworkComponent, this.player);
        this.LeaderboardProvider = new ArenaLeaderboardProvider(this, this.arenaNetworkComponent);
    }

    private void ProcessBattleResult(ArenaBattleResultData arenaBattleResultData)
    {
        // A loss keeps this empty reward, and the empty reward is still handed to the simulation
        // result provider.
        ArenaReward arenaReward = new ArenaReward();

        if (arenaBattleResultData.IsPlayerWinner)
        {
            IEnumerable<int> aliveSoldierIds = arenaBattleResultData.AliveSoldierIds;

            // The reward uses the streak from before this win. With WinStreak 2, the score and
            // multiplier are computed for 2, and only then does the streak become 3.
            arenaReward = CreateBattleReward(aliveSoldierIds);
            this.ApplyArenaReward(arenaReward);

            // Must follow ApplyArenaReward, so the milestone check compares the previous milestone
            // score with the new total.
            this.milestonesManager.SetNewScore(this.Score);

            this.WinStreak++;
        }
        else
        {
            // Any loss resets the streak, so the next win is scored from streak 0.
            this.WinStreak = 0;
        }

        playerRank.Update(arenaBattleResultData.CurrentRank, arenaBattleResultData.TotalRankCount);

        // When the player's rank is on the leaderboard, the cached leaderboard is discarded and
        // reloaded at once.
        if (playerRank.IsPlayerInLeaderboard)
        {
            this.LeaderboardProvider.ForceUpdateLeaderboard();
        }

        fightingSquad.ProcessSquadAfterBattle();
        // Stored last, together with the reward applied above, which is empty on a loss.
        this.simulationResultProvider.SetSimulationResult(arenaBattleResultData.SimulationInfo, arenaReward);
    }

    private void UpdateBattleProvider(ArenaOpponent opponent)
    {
        this.pvpBattleProvider.PlayerBattleSquadInfo = GetPlayerBattleSquadInfo();
        this.pvpBattleProvider.OpponentBattleSquadInfo = opponent.GetBattleSquadInfo();
    }

    /// <summary>
    /// Builds the player's side in the same order ArenaOpponent builds the defender side: convert
    /// to fighting indexes, then place the squad, labelled with the player's name.
    /// </summary>
    private BattleSquadInfo GetPlayerBattleSquadInfo()
    {
        BattleSoldierInfo[] soldiersInfoArray = this.fightingSquad.GetBattleSoldiersInfo().ToArray();
        DispositionUtils.ConvertToFightingIndex(soldiersInfoArray);

        var squadInfo = new BattleSquadInfo(soldiersInfoArray, soldiersInfoArray.Count(), player.Identity.Name);
        DispositionUtils.PlaceSquad(squadInfo);

        return squadInfo;
    }
}
