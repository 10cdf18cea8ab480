/*
 * Arena requests, each returning an operation object and most of them keyed by arena id: enter,
 * set up a squad, fetch or reroll opponents, start a battle against an opponent id, synchronize
 * all arenas, read the leaderboard, and collect ranking rewards.
 */
using System;
using System.Collections.Generic;
using Dranera.Unity.Common.Core;

public interface IArenaComponent
{
    IAsyncOperation<EventArgs> EnterArena(string arenaId);

    IAsyncOperation<EventArgs> SetupSquad(string arenaId, Dictionary<int, int> squadSoldiers);

    GetOpponentsOperation GetOpponents(string arenaId);

    GetOpponentsOperation RerollOpponents(string arenaId);

    StartArenaBattleOperation StartBattle(string arenaId, string opponentId, SetupBattleWaveData battleWaveData);

    SynchronizeArenasOperation SynchronizeArenas();

    GetArenaLeaderboardOperation GetArenaLeaderboard(string arenaId);

    CollectArenaRankingRewardOperation CollectArenaRankingReward(string arenaId);
}
