// Stand-in for the game's server: the battle, fought by the server's own plain rules and written as
// the 001 battle log that the client replays.
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;
using Dranera.Troopers.Common.Utils;

namespace GameServer
{
    /// <summary>
    /// Soldiers take turns by speed, each with the round's action points: one reloads an empty
    /// weapon, steps towards a target out of range, or fires at it (shot by shot, each hitting with
    /// the weapon's hit chance less the target's dodge, critical with its crit chance). A battle
    /// ends when a squad is dead or after MaxRounds rounds (a draw). The same seed gives the same
    /// battle. Only StartRound, AirStrike, Move, WeaponReload, WeaponAttack and BareHandsAttack
    /// are written, with the LogKey parameters the client's BattleActionsFactory reads for them (a move's
    /// destination under From, an attack's cells under From and ShootingTo, the air strike called by
    /// the squad's first alive soldier).
    /// </summary>
    public sealed class BattleSimulator
    {
        public const int MaxRounds = 20;
        private const int StepLength = 2;
        private const int AirStrikeDamage = 30;

        private static readonly AttackStats BareHandsStats = new AttackStats(0.05, 1.5, 0.8, 0, 1, 1.0, 0, 1);

        private readonly GameData data;

        public BattleSimulator(GameData data)
        {
            AssertUtils.NotNull(data, "data");
            this.data = data;
        }

        /// <summary>
        /// A player's soldier with its full stats: the rank and level's values with the bonuses of
        /// its skills, signature skill, equipment items and sets.
        /// </summary>
        public SoldierInfo CreateSoldierInfo(PlayerState.SoldierState soldier, Camp camp, int fighterIndex, int? health)
        {
            var signature = soldier.Signature;
            var skills = data.Skills.GetMajorSkills(signature, soldier.Rank).ToList();
            var items = soldier.Equipped.Values.ToList();
            var sets = data.Equipment.GetEquipmentSets(items).ToList();
            var soldierImpacts = new List<SoldierStatsImpact>();
            var attackImpacts = new List<AttackStatsImpact>();
            foreach (var skill in skills)
            {
                soldierImpacts.Add(data.Skills.GetSoldierStatsImpact(skill.Name, skill.Level));
                attackImpacts.Add(data.Skills.GetAttackStatsImpact(skill.Name, skill.Level));
            }

            var signatureSkills = new List<SoldierSignatureSkillData>();
            if (soldier.SignatureSkillParametersLevel.HasValue)
            {
                var signatureSkill = data.Skills.GetSignatureSkill(signature);
                int parametersLevel = soldier.SignatureSkillParametersLevel.Value;
                soldierImpacts.Add(data.Skills.GetSoldierStatsImpact(signatureSkill.Name, signatureSkill.Level, parametersLevel));
                attackImpacts.Add(data.Skills.GetAttackStatsImpact(signatureSkill.Name, signatureSkill.Level, parametersLevel));
                signatureSkills.Add(new SoldierSignatureSkillData { Name = signatureSkill.Name, Level = signatureSkill.Level, ParametersLevel = parametersLevel });
            }

            foreach (var item in items)
            {
                soldierImpacts.Add(data.Equipment.GetSoldierStatsImpact(item.ItemName, item.ItemLevel, item.ItemRarity));
                attackImpacts.Add(data.Equipment.GetAttackStatsImpact(item.ItemName, item.ItemLevel, item.ItemRarity));
            }

            foreach (var set in sets)
            {
                soldierImpacts.Add(data.Equipment.GetSoldierStatsImpact(set.Name, set.Level, set.Rarity));
                attackImpacts.Add(data.Equipment.GetAttackStatsImpact(set.Name, set.Level, set.Rarity));
            }

            var stats = SoldierStatsImpact.Sum(soldierImpacts.ToArray()).Apply(GetBaseStats(soldier));
            int startHealth = health.HasValue ? health.Value : stats.MaxHealth;
            var info = new SoldierInfo(new SoldierIdentity(soldier.Id, camp), signature, startHealth, fighterIndex)
            {
                MaxHealth = stats.MaxHealth,
                Attack = stats.Attack,
                Defense = stats.Defense,
                Speed = stats.Speed,
                Dodge = stats.Dodge,
                AttackStatsImpact = AttackStatsImpact.Sum(attackImpacts.ToArray()),
            };
            info.AddSkills(skills);
            info.AddSignatureSkills(signatureSkills);
            info.AddEquipments(items.Select(item => new EquipmentItemData { Name = item.ItemName, Level = item.ItemLevel, Rarity = item.ItemRarity }));
            info.AddEquipmentSets(sets);
            return info;
        }

        public static SoldierInfo CreateEnemyInfo(EnemySoldierData enemy, int id, int fighterIndex, int health)
        {
            var info = new SoldierInfo(new SoldierIdentity(id, Camp.Defender), new SoldierSignature(enemy.Rarity, enemy.Class, enemy.Specialization), health, fighterIndex)
            {
                MaxHealth = enemy.MaxHealth,
                Attack = enemy.Attack,
                Defense = enemy.Defense,
                Speed = enemy.Speed,
                Dodge = enemy.Dodge,
            };
            info.AddSkills(enemy.MajorSkills ?? new SoldierSkillData[0]);
            if (enemy.EquippedItems != null)
            {
                info.AddEquipments(enemy.EquippedItems);
            }

            return info;
        }

        /// <summary>
        /// The soldier's rating as the client rates it (SoldierConfiguration.GetRating): 001's
        /// formula over its full stats, with its weapon's attack value and the weapon's own critical
        /// chance and multiplier.
        /// </summary>
        public static int GetRating(GameData data, PlayerState.SoldierState soldier)
        {
            var simulator = new BattleSimulator(data);
            return simulator.GetRating(simulator.CreateSoldierInfo(soldier, Camp.Attacker, 0, null));
        }

        public int GetRating(SoldierInfo info)
        {
            var weapon = info.Skills.First(item => SkillUtils.IsWeapon(item.Name));
            var stats = data.Skills.GetAttackSkillStats(weapon.Name, weapon.Level);
            double damage = stats[AttackStat.Damage];
            int attack = (int)Math.Round((damage > 0 ? info.Attack / damage : info.Attack) * stats[AttackStat.AttackFactor]);
            double critChance = stats.HasStat(AttackStat.CritChance) ? stats[AttackStat.CritChance] : 0;
            double critMultiplier = stats.HasStat(AttackStat.CritMultiplier) ? stats[AttackStat.CritMultiplier] : 1;
            return SoldierUtils.CalculateRating(info.MaxHealth, attack, info.Defense, info.Speed, info.Dodge, critChance, critMultiplier);
        }

        /// <summary>
        /// Places both squads of a wave and fights it. The squads are given as they are now; the
        /// wave keeps their final health and each squad's result.
        /// </summary>
        public SimulationInfo Fight(int waveIndex, int seed, SquadInfo attackers, IEnumerable<SoldierInfo> attackerSoldiers, SquadInfo defenders, IEnumerable<SoldierInfo> defenderSoldiers)
        {
            var wave = new BattleWaveInfo(waveIndex);
            wave.PlaceSquad(attackers, attackerSoldiers);
            wave.PlaceSquad(defenders, defenderSoldiers);
            return Simulate(wave, seed);
        }

        /// <summary>
        /// Fights a placed wave: both squads' soldiers need their start positions.
        /// </summary>
        public SimulationInfo Simulate(BattleWaveInfo wave, int seed)
        {
            AssertUtils.NotNull(wave, "wave");
            var fight = new WaveFight(this, wave, seed);
            return fight.Run();
        }

        private SoldierStats GetBaseStats(PlayerState.SoldierState soldier)
        {
            var signature = soldier.Signature;
            int level = data.GetSoldierLevel(signature.Rarity, soldier.Rank, soldier.Experience);
            Func<SoldierStat, int> stat = item => data.Soldiers.GetStatValue(item, signature, soldier.Rank, level);
            return new SoldierStats(stat(SoldierStat.MaxHealth), stat(SoldierStat.Attack), stat(SoldierStat.Defense), stat(SoldierStat.Speed), stat(SoldierStat.Dodge));
        }

        /// <summary>
        /// The start weapon, or the first weapon among the skills when none is set (a wave that
        /// came over the wire has its skills but no AddSkill call).
        /// </summary>
        private static WeaponName GetWeapon(SoldierInfo soldier)
        {
            if (soldier.StartWeapon != WeaponName.None)
            {
                return soldier.StartWeapon;
            }

            var skill = soldier.Skills.FirstOrDefault(item => SkillUtils.IsWeapon(item.Name) && SkillUtils.GetWeaponBySkill(item.Name) != WeaponName.None);
            return skill == null ? WeaponName.None : SkillUtils.GetWeaponBySkill(skill.Name);
        }

        private AttackStats GetWeaponStats(SoldierInfo soldier, WeaponName weapon)
        {
            if (weapon == WeaponName.None)
            {
                return BareHandsStats;
            }

            var skillName = SkillUtils.GetSkillWeaponBy(weapon);
            var skill = soldier.Skills.FirstOrDefault(item => item.Name == skillName);
            var stats = skill == null ? AttackStats.Empty : data.Skills.GetAttackSkillStats(skill.Name, skill.Level);
            if (!stats.HasAnyStat())
            {
                stats = BareHandsStats;
            }

            return soldier.AttackStatsImpact.Apply(stats);
        }

        /// <summary>
        /// One battle's running state: where each soldier stands and how much ammunition it has.
        /// </summary>
        private sealed class WaveFight
        {
            private readonly BattleSimulator simulator;
            private readonly BattleWaveInfo wave;
            private readonly Random random;
            private readonly SimulationInfo info;
            private readonly Dictionary<SoldierIdentity, Position> positions = new Dictionary<SoldierIdentity, Position>();
            private readonly Dictionary<SoldierIdentity, int> ammunition = new Dictionary<SoldierIdentity, int>();
            private readonly Dictionary<SoldierIdentity, WeaponName> weaponNames = new Dictionary<SoldierIdentity, WeaponName>();
            private readonly Dictionary<SoldierIdentity, AttackStats> weapons = new Dictionary<SoldierIdentity, AttackStats>();

            public WaveFight(BattleSimulator simulator, BattleWaveInfo wave, int seed)
            {
                this.simulator = simulator;
                this.wave = wave;
                random = new Random(seed);
                info = new SimulationInfo(seed, wave);
                foreach (var soldier in AllSoldiers)
                {
                    AssertUtils.NotNull(soldier.StartPosition, "StartPosition");
                    positions[soldier.Identity] = soldier.StartPosition;
                    weaponNames[soldier.Identity] = GetWeapon(soldier);
                    weapons[soldier.Identity] = simulator.GetWeaponStats(soldier, weaponNames[soldier.Identity]);
                    ammunition[soldier.Identity] = (int)weapons[soldier.Identity].AmmoCapacity;
                }
            }

            private IEnumerable<SoldierInfo> AllSoldiers
            {
                get { return wave.Squads.SelectMany(squad => squad.Soldiers); }
            }

            public SimulationInfo Run()
            {
                foreach (var squad in wave.Squads.Where(item => item.AirStrike != null).ToList())
                {
                    StrikeFromAir(squad);
                }

                for (int round = 0; round < MaxRounds && !IsOver(); round++)
                {
                    info.AddActionLog(new ActionLog(ActionName.StartRound));
                    var order = AllSoldiers.Where(item => !item.IsDead)
                        .OrderByDescending(item => item.Speed).ThenBy(item => item.Camp).ThenBy(item => item.Identity.Id).ToList();
                    foreach (var soldier in order.Where(item => !item.IsDead))
                    {
                        Act(soldier);
                        if (IsOver())
                        {
                            break;
                        }
                    }
                }

                foreach (var soldier in AllSoldiers.Where(item => item.Health < 0))
                {
                    soldier.Health = 0;
                }

                var attackers = wave.GetSquad(Camp.Attacker);
                var defenders = wave.GetSquad(Camp.Defender);
                bool attackersAlive = attackers.AliveSoldiers.Any();
                bool defendersAlive = defenders.AliveSoldiers.Any();
                attackers.BattleWaveResult = attackersAlive && !defendersAlive ? BattleWaveResult.Win : !attackersAlive ? BattleWaveResult.Lost : BattleWaveResult.Draw;
                defenders.BattleWaveResult = defendersAlive && !attackersAlive ? BattleWaveResult.Win : !defendersAlive ? BattleWaveResult.Lost : BattleWaveResult.Draw;
                return info;
            }

            private bool IsOver()
            {
                return wave.Squads.Any(squad => !squad.AliveSoldiers.Any());
            }

            private void Act(SoldierInfo soldier)
            {
                int actionPoints = Math.Max(1, simulator.data.GameConfig.SoldierActionPointsPerRound);
                while (actionPoints > 0)
                {
                    var target = ChooseTarget(soldier);
                    if (target == null)
                    {
                        return;
                    }

                    var weapon = weapons[soldier.Identity];
                    actionPoints--;
                    if (weapon.AmmoCapacity > 0 && ammunition[soldier.Identity] <= 0)
                    {
                        ammunition[soldier.Identity] = (int)weapon.AmmoCapacity;
                        info.AddActionLog(new ActionLog(soldier.Identity, ActionName.WeaponReload, actionPoints));
                    }
                    else if (Distance(positions[soldier.Identity], positions[target.Identity]) > Math.Max(1, (int)weapon.MaxRange))
                    {
                        var step = StepTowards(soldier, positions[target.Identity]);
                        if (step == null)
                        {
                            return;
                        }

                        positions[soldier.Identity] = step;
                        var parameters = new LogParameters();
                        parameters.SetParameter(LogKey.From, step);
                        info.AddActionLog(new ActionLog(soldier.Identity, ActionName.Move, actionPoints, parameters));
                    }
                    else
                    {
                        Attack(soldier, target, weapon, actionPoints);
                    }
                }
            }

            /// <summary>
            /// The default target while it lives, else the nearest enemy (the weakest, then the
            /// lowest id, among equals).
            /// </summary>
            private SoldierInfo ChooseTarget(SoldierInfo soldier)
            {
                var enemyCamp = soldier.Camp == Camp.Attacker ? Camp.Defender : Camp.Attacker;
                var enemies = wave.GetSquad(enemyCamp).AliveSoldiers;
                var preferred = soldier.DefaultTarget == null ? null : enemies.FirstOrDefault(item => item.Identity == soldier.DefaultTarget);
                if (preferred != null)
                {
                    return preferred;
                }

                var position = positions[soldier.Identity];
                return enemies.OrderBy(item => Distance(position, positions[item.Identity])).ThenBy(item => item.Health).ThenBy(item => item.Identity.Id).FirstOrDefault();
            }

            private void Attack(SoldierInfo soldier, SoldierInfo target, AttackStats weapon, int actionPoints)
            {
                int shots = Math.Max(1, (int)weapon.Burst);
                if (weapon.AmmoCapacity > 0)
                {
                    shots = Math.Min(shots, ammunition[soldier.Identity]);
                }

                double hitChance = Math.Max(0.05, Math.Min(0.95, weapon.HitChance - target.Dodge / 200.0));
                var items = new List<DamageLogItem>();
                for (int shot = 0; shot < shots && !target.IsDead; shot++)
                {
                    DamageLogItem item;
                    if (random.NextDouble() < hitChance)
                    {
                        double damage = soldier.Attack * Math.Max(0.1, weapon.AttackFactor) * 100.0 / (100.0 + Math.Max(0, target.Defense));
                        bool isCritical = random.NextDouble() < weapon.CritChance;
                        if (isCritical)
                        {
                            damage *= Math.Max(1, weapon.CritMultiplier);
                        }

                        int amount = Math.Max(1, (int)Math.Round(damage));
                        target.Health -= amount;
                        item = new DamageLogItem(target.Identity, amount, target.IsDead) { IsCritical = isCritical, IsFatal = target.IsDead };
                    }
                    else
                    {
                        item = new DamageLogItem(target.Identity, 0, false) { IsDodged = true };
                    }

                    item.ShotIndex = shot;
                    items.Add(item);
                }

                if (weapon.AmmoCapacity > 0)
                {
                    ammunition[soldier.Identity] -= items.Count;
                }

                var damageLog = new DamageLog(items.Count) { HitsCount = items.Count(item => !item.IsDodged) };
                damageLog.AddItems(items);
                var parameters = new LogParameters();
                parameters.SetParameter(LogKey.Target, target.Identity);
                parameters.SetParameter(LogKey.Damage, damageLog);
                parameters.SetParameter(LogKey.From, positions[soldier.Identity]);
                parameters.SetParameter(LogKey.ShootingTo, positions[target.Identity]);
                var actionName = ActionName.BareHandsAttack;
                var weaponName = weaponNames[soldier.Identity];
                if (weaponName != WeaponName.None)
                {
                    actionName = ActionName.WeaponAttack;
                    parameters.SetParameter(LogKey.Weapon, weaponName);
                }

                info.AddActionLog(new ActionLog(soldier.Identity, actionName, actionPoints, parameters));
            }

            /// <summary>
            /// The squad's air strike hits its target and every enemy within the damage area.
            /// </summary>
            private void StrikeFromAir(SquadInfo squad)
            {
                var strike = squad.AirStrike;
                var enemyCamp = squad.Camp == Camp.Attacker ? Camp.Defender : Camp.Attacker;
                var target = wave.GetSquad(enemyCamp).AliveSoldiers.FirstOrDefault(item => item.Identity == strike.Target);
                if (target == null)
                {
                    return;
                }

                var center = positions[target.Identity];
                var victims = wave.GetSquad(enemyCamp).AliveSoldiers.Where(item => Distance(center, positions[item.Identity]) <= strike.DamageArea).ToList();
                var damageLog = new DamageLog(1) { HitsCount = victims.Count };
                foreach (var victim in victims)
                {
                    int amount = Math.Max(1, (int)Math.Round(AirStrikeDamage * strike.AttackFactor));
                    victim.Health -= amount;
                    damageLog.AddItem(new DamageLogItem(victim.Identity, amount, victim.IsDead) { IsFatal = victim.IsDead });
                }

                var parameters = new LogParameters();
                parameters.SetParameter(LogKey.Target, target.Identity);
                parameters.SetParameter(LogKey.Damage, damageLog);
                var caller = squad.AliveSoldiers.OrderBy(item => item.Identity.Id).FirstOrDefault();
                info.AddActionLog(caller == null ? new ActionLog(ActionName.AirStrike, parameters) : new ActionLog(caller.Identity, ActionName.AirStrike, 0, parameters));
            }

            /// <summary>
            /// Up to StepLength cells along the row towards the target, else into a neighbouring
            /// row; only free cells of the arena that bring the soldier closer.
            /// </summary>
            private Position StepTowards(SoldierInfo soldier, Position target)
            {
                var from = positions[soldier.Identity];
                int direction = Math.Sign(target.X - from.X);
                var occupied = new HashSet<Position>(AllSoldiers.Where(item => !item.IsDead && item.Identity != soldier.Identity).Select(item => positions[item.Identity]));
                for (int length = StepLength; length >= 1; length--)
                {
                    foreach (int row in new[] { from.Y, from.Y + Math.Sign(target.Y - from.Y), from.Y - 1, from.Y + 1 })
                    {
                        var cell = new Position(from.X + direction * length, row);
                        if (cell.X >= 0 && cell.X < wave.ArenaWidth && cell.Y >= 0 && cell.Y < wave.ArenaDepth
                            && !occupied.Contains(cell) && Distance(cell, target) < Distance(from, target))
                        {
                            return cell;
                        }
                    }
                }

                return null;
            }

            private static int Distance(Position first, Position second)
            {
                return Math.Max(Math.Abs(first.X - second.X), Math.Abs(first.Y - second.Y));
            }
        }
    }
}
