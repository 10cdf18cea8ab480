// Stand-in for the game's server: the arena (entry, squad, opponents, battles, leaderboard, rewards).
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;

namespace GameServer
{
    /// <summary>
    /// An arena season lasts a week. A player pays the entry price, sets a squad and fights one of
    /// three opponents: other players in the arena with a squad, filled up with generated ones of
    /// the arena's rarities. A won battle adds scores (more on a win streak), glory points and
    /// reached milestones' rewards; fighters rest for the cooldown. When the season is over, the
    /// rank's reward can be collected and the next season starts (the ended season's leaderboard
    /// stays readable by its arena id).
    /// </summary>
    internal sealed class ArenaRoutes
    {
        private const int OpponentsCount = 3;

        private readonly GameServerHost host;
        private readonly GameData data;
        private readonly BattleSimulator battles;

        /// <summary>The final leaderboard of a season whose ranking reward a player collected, by the season's arena id.</summary>
        private readonly Dictionary<string, List<ArenaPlayerStats>> endedSeasons = new Dictionary<string, List<ArenaPlayerStats>>();

        public ArenaRoutes(GameServerHost host, BattleSimulator battles)
        {
            this.host = host;
            data = host.Data;
            this.battles = battles;
            host.AddRoute("POST", "/api/pvp/arena/{id}/enter", Enter);
            host.AddRoute("POST", "/api/pvp/arena/{id}/squad/setup", SetupSquad);
            host.AddRoute("GET", "/api/pvp/arena/{id}/opponents", GetOpponents);
            host.AddRoute("POST", "/api/pvp/arena/{id}/opponents/reroll", RerollOpponents);
            host.AddRoute("POST", "/api/pvp/arena/{id}/battle/{opponentId}", Fight);
            host.AddRoute("POST", "/api/pvp/arenas/synchronize", Synchronize);
            host.AddRoute("GET", "/api/pvp/arena/{id}/leaderboard", GetLeaderboard);
            host.AddRoute("POST", "/api/pvp/arena/{id}/reward/collect", CollectRankingReward);
        }

        private Reply Enter(RouteRequest request)
        {
            var player = request.Player;
            var arena = GetArena(request, ApiErrorCode.CannotEnterPvPArena);
            if (arena.IsEntered || arena.HasCalculatedResults(request.Now) || player.Level < data.PvP.GetMinLevelRequired(arena.ConfigurationId)
                || !player.Pay(data.PvP.GetArenaEnterPrice(arena.ConfigurationId)))
            {
                throw new ApiException(ApiErrorCode.CannotEnterPvPArena, "The arena can't be entered.");
            }

            arena.IsEntered = true;
            return Reply.Empty();
        }

        private Reply SetupSquad(RouteRequest request)
        {
            var player = request.Player;
            var arena = GetArena(request, ApiErrorCode.CannotSetupPvPArenaSquad);
            var squad = request.Body<Dictionary<int, int>>(ApiErrorCode.CannotSetupPvPArenaSquad);
            var rarities = data.PvP.GetAllowedSoldiersRarities(arena.ConfigurationId).ToList();
            if (squad.Keys.Any(slot => slot < 0 || slot >= data.PvP.GetFightingSquadCapacity(arena.ConfigurationId))
                || squad.Values.Distinct().Count() != squad.Count
                || squad.Values.Any(id => !rarities.Contains(player.GetSoldier(id, ApiErrorCode.CannotSetupPvPArenaSquad).Signature.Rarity)))
            {
                throw new ApiException(ApiErrorCode.CannotSetupPvPArenaSquad, "The squad does not fit the arena.");
            }

            arena.Squad = squad;
            return Reply.Empty();
        }

        private Reply GetOpponents(RouteRequest request)
        {
            var arena = GetEnteredArena(request, ApiErrorCode.CannotGetArenaOpponents);
            if (arena.Opponents == null)
            {
                arena.Opponents = FindOpponents(request.Player, arena, request.Now);
            }

            return Reply.Ok<IEnumerable<ArenaOpponentDTO>>(arena.Opponents);
        }

        private Reply RerollOpponents(RouteRequest request)
        {
            var arena = GetEnteredArena(request, ApiErrorCode.CannotRerollArenaOpponents);
            arena.Opponents = FindOpponents(request.Player, arena, request.Now);
            return Reply.Ok<IEnumerable<ArenaOpponentDTO>>(arena.Opponents);
        }

        private Reply Fight(RouteRequest request)
        {
            var player = request.Player;
            var now = request.Now;
            var arena = GetEnteredArena(request, ApiErrorCode.CannotStartPvPArenaBattle);
            var opponent = arena.Opponents == null ? null : arena.Opponents.FirstOrDefault(item => item.Id == request.Value("opponentId"));
            var fighters = arena.Squad.Select(item => new { Slot = item.Key, Soldier = player.GetSoldier(item.Value, ApiErrorCode.CannotStartPvPArenaBattle) }).ToList();
            if (opponent == null || fighters.Count == 0 || fighters.Any(item => item.Soldier.IsOnPvPCooldown(now)))
            {
                throw new ApiException(ApiErrorCode.CannotStartPvPArenaBattle, "No such opponent, no squad or a soldier is resting.");
            }

            var setup = request.Body<SetupBattleWaveRequestDTO>(ApiErrorCode.CannotStartPvPArenaBattle);
            int capacity = data.PvP.GetFightingSquadCapacity(arena.ConfigurationId);
            var attackerSoldiers = fighters.Select(item =>
            {
                int fighterIndex;
                if (!setup.AttackerArrangement.TryGetValue(item.Soldier.Id, out fighterIndex) || fighterIndex < 0 || fighterIndex >= Constants.DefaultArenaDepth)
                {
                    fighterIndex = DispositionUtils.ConvertToFightingIndex(item.Slot, capacity);
                }

                var info = battles.CreateSoldierInfo(item.Soldier, Camp.Attacker, fighterIndex, null);
                int target;
                if (setup.DefaultTargets.TryGetValue(item.Soldier.Id, out target))
                {
                    info.DefaultTarget = new SoldierIdentity(target, Camp.Defender);
                }

                return info;
            }).ToList();
            if (attackerSoldiers.Select(item => item.FighterIndex).Distinct().Count() != attackerSoldiers.Count)
            {
                throw new ApiException(ApiErrorCode.CannotStartPvPArenaBattle, "Two soldiers stand on one spot.");
            }

            var opponentSoldiers = opponent.Soldiers.ToList();
            var defenderSoldiers = opponentSoldiers.Select((item, index) => battles.CreateSoldierInfo(ToSoldierState(item), Camp.Defender, DispositionUtils.ConvertToFightingIndex(index, opponentSoldiers.Count), null)).ToList();
            int opponentRating = defenderSoldiers.Sum(item => battles.GetRating(item));
            int seed = PlayerState.StableSeed(arena.ArenaId + ":" + player.Id + ":" + opponent.Id + ":" + arena.BattlesCount);
            var attackers = new SquadInfo(Camp.Attacker, attackerSoldiers.Count);
            var simulation = battles.Fight(0, seed, attackers, attackerSoldiers, new SquadInfo(Camp.Defender, defenderSoldiers.Count), defenderSoldiers);

            arena.BattlesCount++;
            if (attackers.BattleWaveResult == BattleWaveResult.Win)
            {
                arena.BattlesWon++;
                int aliveRating = attackerSoldiers.Where(item => !item.IsDead).Sum(item => battles.GetRating(item));
                int reachedMilestone = data.PvP.GetNearestScoreMilestone(arena.ConfigurationId, arena.Scores);
                // Scored with the streak that led into the battle, as the client scores it.
                arena.Scores += data.PvP.CalculateScoresReward(arena.ConfigurationId, arena.WinStreak, aliveRating, opponentRating);
                arena.WinStreak++;
                player.GloryPoints += data.PvP.CalculateGloryPointsReward(arena.ConfigurationId, opponentSoldiers.Select(item => item.Rank));
                foreach (var milestone in data.GameConfig.PvPConfig.PvPArenasConfig.First(item => item.Id == arena.ConfigurationId).ScoreRewardsConfig
                    .Where(item => item.ScoreMilestone > reachedMilestone && item.ScoreMilestone <= arena.Scores))
                {
                    player.ApplyReward(milestone.Reward, now);
                }
            }
            else
            {
                arena.WinStreak = 0;
            }

            foreach (var fighter in fighters)
            {
                fighter.Soldier.PvPCooldownStart = now;
                fighter.Soldier.PvPCooldownDuration = data.PvP.SoldierCooldownDuration;
            }

            arena.Opponents = null;
            UpdateRanks(arena.ConfigurationId);
            return Reply.Ok(new ArenaBattleResultDTO { SimulationInfo = simulation, CurrentRank = arena.CurrentRank, TotalRanksCount = arena.TotalRanksCount });
        }

        /// <summary>
        /// Starts the next season of an arena whose season is over and has nothing left to collect.
        /// </summary>
        private Reply Synchronize(RouteRequest request)
        {
            var player = request.Player;
            foreach (var arena in data.GameConfig.PvPConfig.PvPArenasConfig.Select(item => player.GetArena(item.Id, request.Now)))
            {
                if (arena.HasCalculatedResults(request.Now) && (arena.IsRankingRewardCollected || !CanCollect(arena)))
                {
                    arena.StartSeason(request.Now);
                }
            }

            return Reply.Ok(player.GetPvPProgressDto(request.Now));
        }

        private Reply GetLeaderboard(RouteRequest request)
        {
            List<ArenaPlayerStats> ended;
            if (endedSeasons.TryGetValue(request.Value("id"), out ended))
            {
                return Reply.Ok<IEnumerable<ArenaPlayerStats>>(ended);
            }

            var arena = GetArena(request, ApiErrorCode.CannotGetArenaLeaderboard);
            return Reply.Ok<IEnumerable<ArenaPlayerStats>>(GetLeaderboard(arena.ConfigurationId));
        }

        private List<ArenaPlayerStats> GetLeaderboard(string configurationId)
        {
            return GetStandings(configurationId)
                .Take(data.PvP.GetLeaderboardSize(configurationId))
                .Select(item => new ArenaPlayerStats(item.Player.Id, item.Player.Name, item.Player.Experience, item.Arena.Scores, item.Arena.BattlesWon, item.Arena.BattlesCount))
                .ToList();
        }

        private Reply CollectRankingReward(RouteRequest request)
        {
            var player = request.Player;
            var arena = GetArena(request, ApiErrorCode.CannotCollectArenaRankingReward);
            UpdateRanks(arena.ConfigurationId);
            if (!arena.HasCalculatedResults(request.Now) || arena.IsRankingRewardCollected || !CanCollect(arena))
            {
                throw new ApiException(ApiErrorCode.CannotCollectArenaRankingReward, "There is no ranking reward to collect.");
            }

            int rank = arena.CurrentRank.Value;
            int total = arena.TotalRanksCount.Value;
            player.ApplyReward(data.PvP.GetRankingReward(arena.ConfigurationId, rank, total), request.Now);
            double relativeRank = (double)rank / total;
            var history = player.RanksHistory;
            if (!history.BestRank.HasValue || rank < history.BestRank.Value)
            {
                player.RanksHistory = new ArenaRanksHistoryDTO
                {
                    ArenaConfigurationId = arena.ConfigurationId,
                    BestRank = rank,
                    BestRelativeRank = history.BestRelativeRank.HasValue ? Math.Min(history.BestRelativeRank.Value, relativeRank) : relativeRank,
                };
            }

            arena.IsRankingRewardCollected = true;
            endedSeasons[arena.ArenaId] = GetLeaderboard(arena.ConfigurationId);
            arena.StartSeason(request.Now);
            return Reply.Ok(player.RanksHistory);
        }

        private bool CanCollect(PlayerState.ArenaState arena)
        {
            return arena.IsEntered && arena.CurrentRank.HasValue && arena.Scores >= data.PvP.GetMinScoreForRankRewards(arena.ConfigurationId);
        }

        private PlayerState.ArenaState GetArena(RouteRequest request, ApiErrorCode errorCode)
        {
            var id = request.Value("id");
            var config = data.GameConfig.PvPConfig.PvPArenasConfig.FirstOrDefault(item => item.Id == id)
                ?? data.GameConfig.PvPConfig.PvPArenasConfig.FirstOrDefault(item => request.Player.GetArena(item.Id, request.Now).ArenaId == id);
            if (config == null)
            {
                throw new ApiException(errorCode, "No arena " + id);
            }

            return request.Player.GetArena(config.Id, request.Now);
        }

        private PlayerState.ArenaState GetEnteredArena(RouteRequest request, ApiErrorCode errorCode)
        {
            var arena = GetArena(request, errorCode);
            if (!arena.IsEntered || arena.HasCalculatedResults(request.Now))
            {
                throw new ApiException(errorCode, "The arena is not entered or its season is over.");
            }

            return arena;
        }

        /// <summary>
        /// The arena's players with their scores, best first (001's ArenaPlayerStats order).
        /// </summary>
        private IList<Standing> GetStandings(string configurationId)
        {
            return host.Players
                .Select(player => new Standing { Player = player, Arena = player.Arenas.ContainsKey(configurationId) ? player.Arenas[configurationId] : null })
                .Where(item => item.Arena != null && item.Arena.IsEntered)
                .OrderBy(item => new ArenaPlayerStats(item.Player.Id, item.Player.Name, item.Player.Experience, item.Arena.Scores, item.Arena.BattlesWon, item.Arena.BattlesCount), ArenaPlayerStats.ReverseComparer)
                .ThenBy(item => item.Player.Id)
                .ToList();
        }

        private void UpdateRanks(string configurationId)
        {
            var standings = GetStandings(configurationId);
            for (int i = 0; i < standings.Count; i++)
            {
                standings[i].Arena.CurrentRank = i + 1;
                standings[i].Arena.TotalRanksCount = standings.Count;
            }
        }

        /// <summary>
        /// Other players in the arena with a squad first, then generated opponents: soldiers of the
        /// arena's lowest rarity at the player's soldiers' average experience.
        /// </summary>
        private List<ArenaOpponentDTO> FindOpponents(PlayerState player, PlayerState.ArenaState arena, DateTime now)
        {
            var opponents = host.Players
                .Where(other => other != player && other.Arenas.ContainsKey(arena.ConfigurationId) && other.Arenas[arena.ConfigurationId].IsEntered && other.Arenas[arena.ConfigurationId].Squad.Count > 0)
                .OrderBy(other => player.Random.Next())
                .Take(OpponentsCount)
                .Select(other =>
                {
                    var otherArena = other.Arenas[arena.ConfigurationId];
                    var soldiers = otherArena.Squad.OrderBy(item => item.Key).Select(item => other.Soldiers.First(soldier => soldier.Id == item.Value)).ToList();
                    return new ArenaOpponentDTO
                    {
                        Id = other.Id,
                        Name = other.Name,
                        Experience = other.Experience,
                        CurrentRank = otherArena.CurrentRank,
                        TotalRanksCount = otherArena.TotalRanksCount,
                        AvatarSoldierSignature = soldiers.First().Signature,
                        Soldiers = soldiers.Select(soldier => soldier.ToDto(now)).ToList(),
                    };
                }).ToList();

            var lowestRarity = data.PvP.GetAllowedSoldiersRarities(arena.ConfigurationId).Min();
            var signatures = data.GameConfig.SoldierStatsConfig
                .Where(item => item.SoldierRarity == lowestRarity)
                .Select(item => new SoldierSignature(item.SoldierRarity, item.SoldierClass, item.SoldierSpecialization))
                .Distinct()
                .ToList();
            int experience = player.Soldiers.Count == 0 ? 0 : (int)player.Soldiers.Average(item => item.Experience);
            int size = data.PvP.GetFightingSquadCapacity(arena.ConfigurationId);
            while (opponents.Count < OpponentsCount && signatures.Count > 0)
            {
                int number = player.Random.Next(1000, 10000);
                var soldiers = Enumerable.Range(1, size).Select(id => new SoldierDTO
                {
                    Id = id,
                    Rarity = Rarity.Common,
                    Class = SoldierClass.Rambo,
                    Specialization = SoldierSpecialization.Spec1,
                    Rank = SoldierRank.Private,
                    Experience = experience,
                    PvPCooldownTimer = PlayerState.NoTimer(),
                    EquippedItems = new List<IInventoryItemIdentity>(),
                }).ToList();
                foreach (var soldier in soldiers)
                {
                    var signature = signatures[player.Random.Next(signatures.Count)];
                    soldier.Rarity = signature.Rarity;
                    soldier.Class = signature.Class;
                    soldier.Specialization = signature.Specialization;
                }

                opponents.Add(new ArenaOpponentDTO
                {
                    Id = "recruit-" + number,
                    Name = "Recruit " + number,
                    Experience = player.Experience,
                    AvatarSoldierSignature = new SoldierSignature(soldiers[0].Rarity, soldiers[0].Class, soldiers[0].Specialization),
                    Soldiers = soldiers,
                });
            }

            return opponents;
        }

        private PlayerState.SoldierState ToSoldierState(SoldierDTO soldier)
        {
            var state = new PlayerState.SoldierState
            {
                Id = soldier.Id,
                Signature = new SoldierSignature(soldier.Rarity, soldier.Class, soldier.Specialization),
                Rank = soldier.Rank,
                Experience = soldier.Experience,
                SignatureSkillParametersLevel = soldier.SignatureSkillParametersLevel,
            };
            foreach (var item in soldier.EquippedItems.OfType<EquipmentItemIdentity>())
            {
                state.Equipped[data.Equipment.GetItemClass(item.ItemName)] = item;
            }

            return state;
        }

        private sealed class Standing
        {
            public PlayerState Player { get; set; }

            public PlayerState.ArenaState Arena { get; set; }
        }
    }
}
