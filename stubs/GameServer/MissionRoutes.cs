// Stand-in for the game's server: PvE squad, campaign missions, the mission map and its battles.
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Configuration.Data;
using Dranera.Troopers.Common.MissionMap;
using Dranera.Troopers.Common.Simulation;
using Dranera.Troopers.Communication;
using Dranera.Troopers.Communication.DataTransferObjects;

namespace GameServer
{
    /// <summary>
    /// A mission starts on its map's start point with the PvE squad; moving along a path of
    /// adjacent points costs the campaign's energy per new point, explores reward points (their
    /// consumables, cash, gold and experience at once, other items into the stash) and stops at a
    /// battle point, whose waves are fought one per exploration. The finish point discovered
    /// completes the mission, every point explored fully discovers it; leaving after exploring
    /// the finish gives the stash.
    /// </summary>
    internal sealed class MissionRoutes
    {
        private const int BattleCashPerEnemy = 50;
        private const int BattleExperiencePerEnemy = 10;

        private readonly GameData data;
        private readonly BattleSimulator battles;
        private int nextMissionRun = 1;

        public MissionRoutes(GameServerHost host, BattleSimulator battles)
        {
            data = host.Data;
            this.battles = battles;
            host.AddRoute("POST", "/api/pve/squad/setup", SetupSquad);
            host.AddRoute("POST", "/api/pve/mission/start/{campaign}/{difficulty}/{mission}", StartMission);
            host.AddRoute("POST", "/api/pve/mission/instantcomplete/{campaign}/{difficulty}/{mission}", CompleteInstantly);
            host.AddRoute("POST", "/api/pve/mission/leave", LeaveMission);
            host.AddRoute("POST", "/api/pve/specialcampaigns/synchronize", SynchronizeSpecialCampaigns);
            host.AddRoute("POST", "/api/mission/move", Move);
            host.AddRoute("POST", "/api/mission/currentpoint/explore", ExploreCurrentPoint);
            host.AddRoute("POST", "/api/mission/battle/setupwave", SetupWave);
            host.AddRoute("POST", "/api/mission/battle/leave", LeaveBattle);
            host.AddRoute("POST", "/api/mission/heal/{id}", Heal);
            host.AddRoute("POST", "/api/mission/revive/{id}", Revive);
            host.AddRoute("POST", "/api/mission/squad/update", UpdateSquad);
            host.AddRoute("POST", "/api/debug/simulate", SimulateDebugBattle, false);
        }

        private Reply SetupSquad(RouteRequest request)
        {
            var player = request.Player;
            var squad = request.Body<Dictionary<int, int>>(ApiErrorCode.CannotSetupPvESquad);
            CheckSquad(player, squad, data.PvE.GetFightingSquadCapacity(player.Level), ApiErrorCode.CannotSetupPvESquad);
            player.PvESquad = squad;
            return Reply.Empty();
        }

        private Reply StartMission(RouteRequest request)
        {
            var player = request.Player;
            var campaignId = request.Value("campaign");
            var difficulty = request.Enum<Difficulty>("difficulty", ApiErrorCode.CannotStartPvEMission);
            var missionId = request.Value("mission");
            var missionConfig = GetMissionDifficulty(campaignId, difficulty, missionId, ApiErrorCode.CannotStartPvEMission);
            var current = player.CurrentMission;
            if (current != null)
            {
                if (current.CampaignId == campaignId && current.Difficulty == difficulty && current.Id == missionId)
                {
                    return Reply.Ok(current.ToDto());
                }

                throw new ApiException(ApiErrorCode.CannotStartPvEMission, "Another mission is running; leave it first.");
            }

            var campaignConfig = data.FindCampaign(campaignId).DifficultiesConfig.First(item => item.Difficulty == difficulty);
            if (player.Level < campaignConfig.MinLevelRequired || !player.IsMissionOpen(campaignId, difficulty, missionId))
            {
                throw new ApiException(ApiErrorCode.CannotStartPvEMission, "The mission is not open to this player yet.");
            }

            int capacity = data.PvE.GetFightingSquadCapacity(player.Level);
            var fighters = player.PvESquad.Where(item => item.Key < capacity).ToList();
            if (fighters.Count == 0 || fighters.Any(item =>
                {
                    var rarity = player.GetSoldier(item.Value, ApiErrorCode.CannotStartPvEMission).Signature.Rarity;
                    return rarity < campaignConfig.MinSoldierRarity || rarity > campaignConfig.MaxSoldierRarity;
                }))
            {
                throw new ApiException(ApiErrorCode.CannotStartPvEMission, "The squad is empty or has soldiers the campaign does not take.");
            }

            var mission = new PlayerState.MissionState
            {
                Id = missionId,
                Run = nextMissionRun++,
                CampaignId = campaignId,
                Difficulty = difficulty,
                Map = data.CreateMissionMap(missionId, missionConfig),
            };
            mission.CurrentPointId = mission.Map.PointsData.StartPointId;
            foreach (var fighter in fighters)
            {
                var soldier = player.GetSoldier(fighter.Value, ApiErrorCode.CannotStartPvEMission);
                mission.Soldiers.Add(new SoldierInMissionDTO
                {
                    Id = soldier.Id,
                    Health = battles.CreateSoldierInfo(soldier, Camp.Attacker, 0, null).MaxHealth,
                    FighterIndex = fighter.Key,
                });
            }

            player.CurrentMission = mission;
            MarkExplored(player, mission, mission.CurrentPointId, request.Now);
            return Reply.Ok(mission.ToDto());
        }

        /// <summary>
        /// A fully discovered mission (not a raid) completes at once for the energy of its whole
        /// route, and gives its regular reward.
        /// </summary>
        private Reply CompleteInstantly(RouteRequest request)
        {
            var player = request.Player;
            var campaignId = request.Value("campaign");
            var difficulty = request.Enum<Difficulty>("difficulty", ApiErrorCode.CannotCompletePvEMissionInstantly);
            var missionId = request.Value("mission");
            var missionConfig = GetMissionDifficulty(campaignId, difficulty, missionId, ApiErrorCode.CannotCompletePvEMissionInstantly);
            var progress = player.GetMissionProgress(campaignId, difficulty, missionId);
            if (!progress.IsFullyDiscovered || data.IsRaidCampaign(campaignId))
            {
                throw new ApiException(ApiErrorCode.CannotCompletePvEMissionInstantly, "Only a fully discovered mission completes instantly.");
            }

            int energy = GetEnergyPerStep(campaignId, difficulty) * (missionConfig.PointsCount - 1);
            if (player.GetEnergy(request.Now) < energy)
            {
                throw new ApiException(ApiErrorCode.CannotCompletePvEMissionInstantly, "Not enough energy.");
            }

            player.ChangeEnergy(-energy, request.Now);
            player.ApplyReward(missionConfig.RegularReward, request.Now);
            // The client shows the regular reward from its configuration and adds the reply to it:
            // the reply is what the server gives beyond that, here nothing.
            return Reply.Ok(new PlayerReward());
        }

        private Reply LeaveMission(RouteRequest request)
        {
            var player = request.Player;
            var mission = GetMission(player);
            if (mission.ExploredPoints.Contains(mission.Map.PointsData.FinishPointId))
            {
                player.ApplyReward(mission.Stash.Reward, request.Now);
            }

            player.CurrentMission = null;
            return Reply.Empty();
        }

        private Reply SynchronizeSpecialCampaigns(RouteRequest request)
        {
            return Reply.Ok(request.Player.GetPvEProgressDto(request.Now));
        }

        /// <summary>
        /// Walks the path (point ids after the current point), one outcome per point reached.
        /// </summary>
        private Reply Move(RouteRequest request)
        {
            var player = request.Player;
            var mission = GetMission(player);
            var path = request.Body<IEnumerable<int>>(ApiErrorCode.CannotMoveInMission).ToList();
            var graph = new MapGraphController(mission.Map.GraphData);
            if (mission.Battle != null || path.Count == 0 || !graph.IsPathValid(new[] { mission.CurrentPointId }.Concat(path)))
            {
                throw new ApiException(ApiErrorCode.CannotMoveInMission, "The path is not a way along the map from the current point.");
            }

            int energyPerStep = GetEnergyPerStep(mission.CampaignId, mission.Difficulty);
            var battlePoint = path.Cast<int?>().FirstOrDefault(point => IsBattlePoint(mission, point.Value) && !mission.ExploredPoints.Contains(point.Value));
            var walked = battlePoint.HasValue ? path.Take(path.IndexOf(battlePoint.Value) + 1).ToList() : path;
            int energy = walked.Distinct().Count(point => !mission.ExploredPoints.Contains(point)) * energyPerStep;
            if (player.GetEnergy(request.Now) < energy)
            {
                throw new ApiException(ApiErrorCode.CannotMoveInMission, "Not enough energy for the path.");
            }

            player.ChangeEnergy(-energy, request.Now);
            var outcomes = new List<ExplorationOutcomeDTO>();
            foreach (int point in walked)
            {
                mission.PreviousPointId = mission.CurrentPointId;
                mission.CurrentPointId = point;
                if (battlePoint == point)
                {
                    mission.Battle = CreateBattle(mission);
                    outcomes.Add(new BattlePointExplorationOutcomeDTO { IsSuccess = false, BattleWavePreparingState = mission.Battle.ToDto(), CurrentBattleReward = new PlayerReward() });
                    break;
                }

                if (!mission.ExploredPoints.Contains(point))
                {
                    var rewardPoint = FindPoint(mission, point) as RewardPointData;
                    if (rewardPoint != null && rewardPoint.Reward != null)
                    {
                        player.ApplyReward(mission.Stash.AddReward(rewardPoint.Reward), request.Now);
                    }

                    MarkExplored(player, mission, point, request.Now);
                }

                outcomes.Add(new ExplorationOutcomeDTO { IsSuccess = true });
            }

            return Reply.Ok<IEnumerable<ExplorationOutcomeDTO>>(outcomes);
        }

        /// <summary>
        /// Fights the current wave of the battle point. A won last wave explores the point and
        /// gives the battle's reward; a lost battle sends the squad back to the previous point; a
        /// draw keeps the wave as it stands.
        /// </summary>
        private Reply ExploreCurrentPoint(RouteRequest request)
        {
            var player = request.Player;
            var mission = GetMission(player);
            var battle = mission.Battle;
            if (battle == null)
            {
                throw new ApiException(ApiErrorCode.CannotExploreCurrentMissionPoint, "There is no battle at the current point.");
            }

            var enemies = battle.Waves[battle.WaveIndex].Where(item => item.Health > 0).ToList();
            var attackers = new SquadInfo(Camp.Attacker, mission.Soldiers.Count);
            int capacity = data.PvE.GetFightingSquadCapacity(player.Level);
            var attackerSoldiers = mission.Soldiers.Where(item => item.Health > 0).Select(item =>
            {
                int fighterIndex = DispositionUtils.ConvertToFightingIndex(item.FighterIndex, capacity);
                var info = battles.CreateSoldierInfo(player.GetSoldier(item.Id, ApiErrorCode.CannotExploreCurrentMissionPoint), Camp.Attacker, fighterIndex, item.Health);
                int target;
                if (battle.DefaultTargets.TryGetValue(item.Id, out target))
                {
                    info.DefaultTarget = new SoldierIdentity(target, Camp.Defender);
                }

                return info;
            }).ToList();
            if (attackerSoldiers.Count == 0)
            {
                throw new ApiException(ApiErrorCode.CannotExploreCurrentMissionPoint, "Every soldier of the squad is dead.");
            }

            if (battle.AirStrikeTargetId.HasValue && player.TakeItems(new ConsumableItemIdentity(ConsumableItemName.AirStrike), 1))
            {
                attackers.AddAirStrike(new SoldierIdentity(battle.AirStrikeTargetId.Value, Camp.Defender), data.Consumables.GetAirStrikeAttackFactor(player.Level), data.Consumables.GetAirStrikeDamageArea(player.Level));
            }

            var defenders = new SquadInfo(Camp.Defender, Math.Max(1, enemies.Count));
            var defenderSoldiers = enemies.Select(item => BattleSimulator.CreateEnemyInfo(item.Enemy, item.Enemy.Id, item.FighterIndex, item.Health)).ToList();
            int seed = PlayerState.StableSeed(player.Id + ":" + mission.Run + ":" + mission.CurrentPointId + ":" + battle.WaveIndex + ":" + battle.Attempts++);
            var simulation = battles.Fight(battle.WaveIndex, seed, attackers, attackerSoldiers, defenders, defenderSoldiers);

            foreach (var soldier in attackerSoldiers)
            {
                mission.Soldiers.First(item => item.Id == soldier.Identity.Id).Health = Math.Max(0, soldier.Health);
            }

            foreach (var enemy in defenderSoldiers)
            {
                battle.Waves[battle.WaveIndex].First(item => item.Enemy.Id == enemy.Identity.Id).Health = Math.Max(0, enemy.Health);
            }

            battle.DefaultTargets.Clear();
            battle.AirStrikeTargetId = null;
            var outcome = new BattlePointExplorationOutcomeDTO { SimulationInfo = simulation, IsSuccess = false };
            var result = attackers.BattleWaveResult;
            if (result == BattleWaveResult.Win)
            {
                int killed = battle.Waves[battle.WaveIndex].Count;
                battle.Reward.Add(new PlayerReward(BattleCashPerEnemy * killed, 0, BattleExperiencePerEnemy * killed));
                if (battle.WaveIndex + 1 < battle.Waves.Count)
                {
                    battle.WaveIndex++;
                    outcome.BattleWavePreparingState = battle.ToDto();
                }
                else
                {
                    outcome.IsSuccess = true;
                    mission.Battle = null;
                    player.ApplyReward(mission.Stash.AddReward(battle.Reward), request.Now);
                    MarkExplored(player, mission, mission.CurrentPointId, request.Now);
                }
            }
            else if (result == BattleWaveResult.Lost)
            {
                mission.Battle = null;
                RollBack(mission);
            }

            outcome.CurrentBattleReward = battle.Reward;
            return Reply.Ok<ExplorationOutcomeDTO>(outcome);
        }

        /// <summary>
        /// The next wave's targets (squad soldier id to enemy id), the squad's arrangement (soldier
        /// id to fighter index) and the air strike's target.
        /// </summary>
        private Reply SetupWave(RouteRequest request)
        {
            var player = request.Player;
            var mission = player.CurrentMission;
            if (mission == null || mission.Battle == null)
            {
                throw new ApiException(ApiErrorCode.PlayerNotInBattle, "There is no battle to set up.");
            }

            var setup = request.Body<SetupBattleWaveRequestDTO>(ApiErrorCode.CannotSetDefaultTargets);
            var battle = mission.Battle;
            var enemyIds = battle.Waves[battle.WaveIndex].Where(item => item.Health > 0).Select(item => item.Enemy.Id).ToList();
            if (setup.DefaultTargets.Any(item => mission.Soldiers.All(soldier => soldier.Id != item.Key) || !enemyIds.Contains(item.Value)))
            {
                throw new ApiException(ApiErrorCode.CannotSetDefaultTargets, "A target pairs unknown soldiers.");
            }

            // The arrangement's fighting indexes, as squad places (a mission soldier's FighterIndex).
            int capacity = data.PvE.GetFightingSquadCapacity(player.Level);
            int offset = DispositionUtils.ConvertToFightingIndex(0, capacity);
            var places = setup.AttackerArrangement.ToDictionary(item => item.Key, item => item.Value - offset);
            if (places.Any(item => mission.Soldiers.All(soldier => soldier.Id != item.Key) || item.Value < 0 || item.Value >= capacity)
                || places.Values.Distinct().Count() != places.Count)
            {
                throw new ApiException(ApiErrorCode.CannotSetAttackerArrangement, "The arrangement places soldiers outside the front or on one spot.");
            }

            if (setup.AirstrikeTargetId.HasValue && (!enemyIds.Contains(setup.AirstrikeTargetId.Value) || player.CountItems(new ConsumableItemIdentity(ConsumableItemName.AirStrike)) == 0))
            {
                throw new ApiException(ApiErrorCode.CannotSetAirStrike, "No air strike or no such target.");
            }

            battle.DefaultTargets = new Dictionary<int, int>(setup.DefaultTargets);
            battle.AirStrikeTargetId = setup.AirstrikeTargetId;
            foreach (var place in places)
            {
                var soldier = mission.Soldiers.First(item => item.Id == place.Key);
                var other = mission.Soldiers.FirstOrDefault(item => item.FighterIndex == place.Value && !places.ContainsKey(item.Id));
                if (other != null)
                {
                    other.FighterIndex = soldier.FighterIndex;
                }

                soldier.FighterIndex = place.Value;
            }

            return Reply.Empty();
        }

        private Reply LeaveBattle(RouteRequest request)
        {
            var mission = request.Player.CurrentMission;
            if (mission == null || mission.Battle == null)
            {
                throw new ApiException(ApiErrorCode.PlayerNotInBattle, "There is no battle to leave.");
            }

            mission.Battle = null;
            RollBack(mission);
            return Reply.Empty();
        }

        private Reply Heal(RouteRequest request)
        {
            var player = request.Player;
            var soldier = GetMissionSoldier(request, ApiErrorCode.CannotHealSoldierInMission);
            int maxHealth = GetMaxHealth(player, soldier.Id);
            if (soldier.Health <= 0 || soldier.Health >= maxHealth || !player.TakeItems(new ConsumableItemIdentity(ConsumableItemName.Heal), 1))
            {
                throw new ApiException(ApiErrorCode.CannotHealSoldierInMission, "The soldier can't be healed.");
            }

            soldier.Health = maxHealth;
            return Reply.Empty();
        }

        private Reply Revive(RouteRequest request)
        {
            var player = request.Player;
            var soldier = GetMissionSoldier(request, ApiErrorCode.CannotReviveSoldierInMission);
            if (soldier.Health > 0 || !player.TakeItems(new ConsumableItemIdentity(ConsumableItemName.Revive), 1))
            {
                throw new ApiException(ApiErrorCode.CannotReviveSoldierInMission, "The soldier can't be revived.");
            }

            soldier.Health = (int)Math.Round(GetMaxHealth(player, soldier.Id) * data.Consumables.ReviveMaxHealthPercent);
            return Reply.Empty();
        }

        /// <summary>
        /// A new squad during the mission (slot to soldier id): staying soldiers keep their health,
        /// new ones come with full health.
        /// </summary>
        private Reply UpdateSquad(RouteRequest request)
        {
            var player = request.Player;
            var mission = GetMission(player);
            var squad = request.Body<Dictionary<int, int>>(ApiErrorCode.CannotUpdatePvEFightingSquad);
            int capacity = data.PvE.GetFightingSquadCapacity(player.Level);
            CheckSquad(player, squad, capacity, ApiErrorCode.CannotUpdatePvEFightingSquad);
            var soldiers = squad.Select(item =>
            {
                var old = mission.Soldiers.FirstOrDefault(soldier => soldier.Id == item.Value);
                return new SoldierInMissionDTO
                {
                    Id = item.Value,
                    Health = old != null ? old.Health : GetMaxHealth(player, item.Value),
                    FighterIndex = item.Key,
                };
            }).ToList();
            mission.Soldiers.Clear();
            mission.Soldiers.AddRange(soldiers);
            return Reply.Empty();
        }

        /// <summary>
        /// The debug battle: the wave in the body, fought with the seed of the query.
        /// </summary>
        private Reply SimulateDebugBattle(RouteRequest request)
        {
            int seed;
            if (!int.TryParse(request.Query("seed"), out seed))
            {
                throw new ApiException(ApiErrorCode.InternalServerError, "The seed is missing.");
            }

            var wave = request.Body<BattleWaveInfo>(ApiErrorCode.InternalServerError);
            if (wave.GetSquad(Camp.Attacker) == null || wave.GetSquad(Camp.Defender) == null || wave.Squads.SelectMany(item => item.Soldiers).Any(item => item.StartPosition == null))
            {
                throw new ApiException(ApiErrorCode.InternalServerError, "The wave needs both squads, placed.");
            }

            return Reply.Ok(battles.Simulate(wave, seed));
        }

        private PlayerState.MissionState GetMission(PlayerState player)
        {
            if (player.CurrentMission == null)
            {
                throw new ApiException(ApiErrorCode.PlayerNotInMission, "No mission is running.");
            }

            return player.CurrentMission;
        }

        private SoldierInMissionDTO GetMissionSoldier(RouteRequest request, ApiErrorCode errorCode)
        {
            var mission = GetMission(request.Player);
            int id = request.Int("id", errorCode);
            var soldier = mission.Soldiers.FirstOrDefault(item => item.Id == id);
            if (soldier == null)
            {
                throw new ApiException(errorCode, "The soldier is not in the mission.");
            }

            return soldier;
        }

        private int GetMaxHealth(PlayerState player, int soldierId)
        {
            return battles.CreateSoldierInfo(player.GetSoldier(soldierId, ApiErrorCode.CannotUpdatePvEFightingSquad), Camp.Attacker, 0, null).MaxHealth;
        }

        private ClientMissionDifficultyConfig GetMissionDifficulty(string campaignId, Difficulty difficulty, string missionId, ApiErrorCode errorCode)
        {
            var campaign = data.FindCampaign(campaignId);
            var mission = campaign == null || campaign.IsDisabled || campaign.DifficultiesConfig.All(item => item.Difficulty != difficulty)
                ? null
                : campaign.MissionsConfig.FirstOrDefault(item => item.Id == missionId);
            var config = mission == null ? null : mission.DifficultiesConfig.FirstOrDefault(item => item.Difficulty == difficulty);
            if (config == null)
            {
                throw new ApiException(errorCode, "No mission " + campaignId + "/" + difficulty + "/" + missionId);
            }

            return config;
        }

        private int GetEnergyPerStep(string campaignId, Difficulty difficulty)
        {
            return data.FindCampaign(campaignId).DifficultiesConfig.First(item => item.Difficulty == difficulty).EnergyPerStepRequired;
        }

        private void CheckSquad(PlayerState player, Dictionary<int, int> squad, int capacity, ApiErrorCode errorCode)
        {
            if (squad.Keys.Any(slot => slot < 0 || slot >= capacity) || squad.Values.Distinct().Count() != squad.Count)
            {
                throw new ApiException(errorCode, "The squad does not fit its slots.");
            }

            foreach (var soldierId in squad.Values)
            {
                player.GetSoldier(soldierId, errorCode);
            }
        }

        private PlayerState.BattleState CreateBattle(PlayerState.MissionState mission)
        {
            var config = GetMissionDifficulty(mission.CampaignId, mission.Difficulty, mission.Id, ApiErrorCode.CannotMoveInMission);
            var waves = config.Enemies.Select(summary => Enumerable.Range(0, summary.Count).Select(index => new EnemyInBattleWaveDTO
            {
                Enemy = CopyEnemy(summary.EnemyData, index + 1),
                Health = summary.EnemyData.MaxHealth,
                FighterIndex = DispositionUtils.ConvertToFightingIndex(index, summary.Count),
            }).ToList()).Where(wave => wave.Count > 0).ToList();
            if (waves.Count == 0)
            {
                throw new ApiException(ApiErrorCode.CannotMoveInMission, "The mission's battle has no enemies.");
            }

            return new PlayerState.BattleState { Waves = waves };
        }

        private static EnemySoldierData CopyEnemy(EnemySoldierData enemy, int id)
        {
            return new EnemySoldierData
            {
                Id = id,
                Rarity = enemy.Rarity,
                Class = enemy.Class,
                Specialization = enemy.Specialization,
                Rank = enemy.Rank,
                LevelInRank = enemy.LevelInRank,
                MaxHealth = enemy.MaxHealth,
                Attack = enemy.Attack,
                Defense = enemy.Defense,
                Speed = enemy.Speed,
                Dodge = enemy.Dodge,
                MajorSkills = enemy.MajorSkills,
                SignatureSkill = enemy.SignatureSkill,
                EquippedItems = enemy.EquippedItems,
            };
        }

        private static void RollBack(PlayerState.MissionState mission)
        {
            mission.CurrentPointId = mission.PreviousPointId ?? mission.Map.PointsData.StartPointId;
        }

        private static MapPointData FindPoint(PlayerState.MissionState mission, int pointId)
        {
            return mission.Map.PointsData.AllPoints.FirstOrDefault(item => item.Id == pointId);
        }

        private static bool IsBattlePoint(PlayerState.MissionState mission, int pointId)
        {
            return FindPoint(mission, pointId) is BattlePointData;
        }

        /// <summary>
        /// Explores a point (and discovers its neighbours), then gives the rewards of the mission's
        /// new state: completion (finish discovered), the regular reward once a run (finish
        /// explored), full discovery (every point discovered, as the client counts it), and the
        /// campaign's rewards when the last mission of its difficulty gets there.
        /// </summary>
        private void MarkExplored(PlayerState player, PlayerState.MissionState mission, int pointId, DateTime now)
        {
            bool isNewPoint = !mission.ExploredPoints.Contains(pointId);
            if (isNewPoint)
            {
                mission.ExploredPoints.Add(pointId);
            }

            var graph = new MapGraphController(mission.Map.GraphData);
            foreach (int point in new[] { pointId }.Concat(graph.GetAdjacentVertexes(pointId)))
            {
                if (!mission.DiscoveredPoints.Contains(point))
                {
                    mission.DiscoveredPoints.Add(point);
                }
            }

            var config = GetMissionDifficulty(mission.CampaignId, mission.Difficulty, mission.Id, ApiErrorCode.CannotExploreCurrentMissionPoint);
            var campaign = data.FindCampaign(mission.CampaignId);
            var campaignConfig = campaign.DifficultiesConfig.First(item => item.Difficulty == mission.Difficulty);
            var progress = player.GetMissionProgress(mission.CampaignId, mission.Difficulty, mission.Id);
            Func<Func<PlayerState.MissionProgress, bool>, bool> isCampaignDone = flag => campaign.MissionsConfig
                .Where(item => item.DifficultiesConfig.Any(difficulty => difficulty.Difficulty == mission.Difficulty))
                .All(item => flag(player.GetMissionProgress(mission.CampaignId, mission.Difficulty, item.Id)));
            int finish = mission.Map.PointsData.FinishPointId;
            if (mission.DiscoveredPoints.Contains(finish) && !progress.IsCompleted)
            {
                progress.IsCompleted = true;
                player.ApplyReward(config.CompletionReward, now);
                if (isCampaignDone(item => item.IsCompleted))
                {
                    player.ApplyReward(campaignConfig.CompletionReward, now);
                }
            }

            if (isNewPoint && pointId == finish)
            {
                player.ApplyReward(config.RegularReward, now);
            }

            if (mission.Map.GraphData.Vertexes.All(mission.DiscoveredPoints.Contains) && !progress.IsFullyDiscovered)
            {
                progress.IsFullyDiscovered = true;
                player.ApplyReward(config.FullDiscoveryReward, now);
                if (isCampaignDone(item => item.IsFullyDiscovered))
                {
                    player.ApplyReward(campaignConfig.FullDiscoveryReward, now);
                }
            }
        }
    }
}
