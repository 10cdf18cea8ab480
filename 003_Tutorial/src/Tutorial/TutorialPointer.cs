/*
 * Conditions that the tutorial checks against live game state: army size and training, battle
 * state, player resources and inventories, and completion of tutorial parts. Each class reads its
 * optional parameters once in its constructor, through TryGetParameter, into nullable fields.
 * Check joins one sub-check per parameter with &&. A null field makes its sub-check pass, so only
 * the parameters that were supplied constrain the result. BattleStateCondition also returns false
 * whenever the current location is not a battle.
 */
using System;
using Dranera.Architecture.Trace;
using Dranera.Troopers.Common.Simulation;
using Dranera.Troopers.Scripting;
using UnityEngine;

namespace Tutorial
{
    public sealed class ArmyStateCondition : TutorialCondition
    {
        private readonly IArmy army;

        private int? soldiersNotLessThan;
        private bool? hasTrainedSoldiers;

        public ArmyStateCondition(IArmy army, ITutorialConditionData data)
        {
            this.army = army;
            Initialize(data);
        }

        public override bool Check()
        {
            return CheckEnoughSoldiers() && CheckTrainedSoldiers();
        }

        private void Initialize(ITutorialConditionData data)
        {
            TryGetParameter(data, "SoldiersNotLessThan", out soldiersNotLessThan);
            TryGetParameter(data, "HasTrainedSoldiers", out hasTrainedSoldiers);
        }

        private bool CheckEnoughSoldiers()
        {
            // With SoldiersNotLessThan 3 and an army of 3 soldiers, 3 >= 3 holds and the check
            // passes.
            return soldiersNotLessThan != null ? (army.GetSoldiers().Count >= soldiersNotLessThan) : true;
        }

        private bool CheckTrainedSoldiers()
        {
            // Compares the actual answer with the requested one, so HasTrainedSoldiers false
            // requires that no soldier has any experience.
            return hasTrainedSoldiers != null ? HasArmyTraindeSoldiers() == hasTrainedSoldiers : true;
        }

        private bool HasArmyTraindeSoldiers()
        {
            foreach (var soldier in army.GetSoldiers())
            {
                // Any experience above zero counts as trained, and an empty army counts as
                // untrained.
                if (soldier.Progress.Experience > 0)
                {
                    return true;
                }
            }

            return false;
        }
    }

    public sealed class BattleStateCondition : TutorialCondition
    {
        private readonly Game game;

        private bool? hasDeadSoldier;
        private int? soldierHealthLessThan;
        private int? opponentsMoreThan;
        private bool? battleConsumablesNeedAvaliable;

        public BattleStateCondition(Game game, ITutorialConditionData data)
        {
            this.game = game;

            Initialize(data);
        }

        public override bool Check()
        {
            // Outside a battle location the whole condition is false, even when no battle
            // parameter was given.
            var state = game.CurrentLocation as BattleLocation;

            if (state != null)
            {
                var battle = state.Battle;

                // The && short-circuits in this order, so later checks such as the opponent count
                // are skipped once an earlier one fails.
                return CheckHealth(battle.PlayerSquad) && CheckDeadSoldiers(battle.PlayerSquad) && CheckOpponents() && CheckBattleConsumablesNeedAvailable();
            }

            return false;
        }

        private void Initialize(ITutorialConditionData condition)
        {
            TryGetParameter(condition, "HasDeadMissionSoldiers", out hasDeadSoldier);
            TryGetParameter(condition, "SoldierHealthLessThanPercents", out soldierHealthLessThan);
            TryGetParameter(condition, "OpponentsMoreThan", out opponentsMoreThan);
            TryGetParameter(condition, "BattleConsumablesNeedAvailable", out battleConsumablesNeedAvaliable);
        }

        private bool CheckDeadSoldiers(BattleSquad playerSquad)
        {
            if (hasDeadSoldier != null)
            {
                // This local shadows the field, which is reached through this on the comparison
                // below.
                var hasDeadSoldier = false;
                var troopers = playerSquad.Soldiers;

                foreach (var trooper in troopers)
                {
                    // One dead soldier is enough; an empty squad counts as having none.
                    if (trooper.LifeMeasurements.HealthRecords.IsAlive == false)
                    {
                        hasDeadSoldier = true;
                        break;
                    }
                }

                return this.hasDeadSoldier == hasDeadSoldier;
            }

            return true;
        }

        private bool CheckHealth(BattleSquad playerSquad)
        {
            // Passes as soon as one living soldier is below the threshold. Dead soldiers are
            // skipped, and if none qualifies, an empty squad included, the check fails.
            if (soldierHealthLessThan != null)
            {
                var troopers = playerSquad.Soldiers;

                foreach (var trooper in troopers)
                {
                    if (trooper.LifeMeasurements.HealthRecords.IsAlive)
                    {
                        var targetHealth = (int)soldierHealthLessThan;

                        // The float division keeps fractions that integer division would drop. For
                        // example, Health 30 of MaxHealth 120 gives 25, which passes a threshold
                        // of 50 but not 25, because the comparison is strict.
                        var trooperHealthPercent = ((float)trooper.LifeMeasurements.HealthRecords.Health / (float)trooper.LifeMeasurements.HealthRecords.MaxHealth) * 100;

                        var trooperHealthIsGood = trooperHealthPercent < targetHealth;

                        if (trooperHealthIsGood)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }

            return true;
        }

        private bool CheckOpponents()
        {
            if (opponentsMoreThan != null)
            {
                var grid = GetGrid();

                // When Grid.Instance is null, the opponent constraint is skipped and the check
                // passes.
                if (grid != null)
                {
                    var opponentsCount = CountOpponents(grid);

                    // The comparison is strict, so OpponentsMoreThan 2 needs at least 3 living
                    // defenders.
                    return opponentsCount > opponentsMoreThan;
                }
            }

            return true;
        }

        private bool CheckBattleConsumablesNeedAvailable()
        {
            if (battleConsumablesNeedAvaliable != null)
            {
                var mission = game.Player.PvEProgress.CurrentMission;

                // A missing mission or squad preparation controller fails the check, whichever
                // value was requested.
                if (mission == null)
                {
                    return false;
                }

                var squadPreparation = mission.MissionSquadPreparationController;

                if (squadPreparation == null)
                {
                    return false;
                }

                return squadPreparation.IsHealingsAvailable == battleConsumablesNeedAvaliable.Value;
            }

            return true;
        }

        private int CountOpponents(Grid grid)
        {
            var opponents = grid.GetAliveSoldiers();
            int trooperCount = 0;

            for (int i = 0; i < opponents.Count; i++)
            {
                // Only living soldiers in the Defender camp are counted as opponents.
                if (opponents[i].Identity.Camp == Camp.Defender)
                {
                    trooperCount++;
                }
            }

            return trooperCount;
        }

        private Grid GetGrid()
        {
            return Grid.Instance;
        }
    }

    public sealed class PlayerStateCondition : TutorialCondition
    {
        private readonly Player player;

        private int? cashNotLessThan;
        private bool? hasTrainingBadges;
        private bool? hasTrainedSoldiers;
        private bool? hasDressedSoldiers;
        private bool? hasEquipment;

        public PlayerStateCondition(Player player, ITutorialConditionData data)
        {
            this.player = player;

            Initialize(data);
        }

        public override bool Check()
        {
            // Checks run in this order and stop at the first failure.
            return CheckCash(player.Resources) && CheckTrainingBadges(player.GetInventoryAccess<TrainingBadge>()) && CheckTrainedSoldiers() &&
                CheckEquipment(player.GetInventoryAccess<EquipmentItem>()) && CheckDressedSoldiers();
        }

        private void Initialize(ITutorialConditionData condition)
        {
            TryGetParameter(condition, "CashNotLessThan", out cashNotLessThan);
            TryGetParameter(condition, "HasTrainingBadges", out hasTrainingBadges);
            TryGetParameter(condition, "HasTrainedSoldiers", out hasTrainedSoldiers);
            TryGetParameter(condition, "HasDressedSoldiers", out hasDressedSoldiers);
            TryGetParameter(condition, "HasEquipment", out hasEquipment);
        }

        private bool CheckCash(PlayerResources resources)
        {
            // With CashNotLessThan 100, cash of exactly 100 passes and 99 fails.
            return cashNotLessThan != null ? (resources.Cash >= cashNotLessThan) : true;
        }

        private bool CheckTrainingBadges(IInventoryAccess<TrainingBadge> badgesInventory)
        {
            // Compares whether the badge inventory has any items with the requested value, so
            // false requires an empty inventory.
            return hasTrainingBadges != null ? badgesInventory.HasItems == hasTrainingBadges : true;
        }

        private bool CheckTrainedSoldiers()
        {
            return hasTrainedSoldiers != null ? HasTrainedSoldiers(player.Army) == hasTrainedSoldiers : true;
        }

        private bool CheckDressedSoldiers()
        {
            // A single soldier with one filled equipment slot makes the army count as dressed.
            return hasDressedSoldiers != null ? HasDressedSoldiers(player.Army) == hasDressedSoldiers : true;
        }

        private bool CheckEquipment(IInventoryAccess<EquipmentItem> equipmentInventory)
        {
            return hasEquipment != null ? equipmentInventory.HasItems == hasEquipment : true;
        }

        private bool HasTrainedSoldiers(IArmy army)
        {
            // Uses the same experience-above-zero test as ArmyStateCondition, applied to the
            // player's army.
            foreach (var soldier in army.GetSoldiers())
            {
                if (soldier.Progress.Experience > 0)
                {
                    return true;
                }
            }

            return false;
        }

        private bool HasDressedSoldiers(IArmy army)
        {
            foreach (var soldier in army.GetSoldiers())
            {
                foreach (var slot in soldier.Equipment.Slots)
                {
                    if (slot.HasEquipment)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }

    public sealed class TutorialPartCondition : TutorialCondition
    {
        private readonly ITutorial tutorial;

        private string tutorialPartName;
        private bool? isPartCompleted;

        public TutorialPartCondition(ITutorial tutorial, ITutorialConditionData data)
        {
            this.tutorial = tutorial;

            Initialize(data);
        }

        public override bool Check()
        {
            return CheckPartCompletion();
        }

        private void Initialize(ITutorialConditionData condition)
        {
            TryGetParameter(condition, "IsTutorialPartCompleted", out isPartCompleted);
            TryGetParameter(condition, "TutorialPartName", out tutorialPartName);
        }

        private bool CheckPartCompletion()
        {
            // Both parameters are required. If either is missing or the part name is empty, the
            // condition passes.
            if (isPartCompleted != null && !string.IsNullOrEmpty(tutorialPartName))
            {
                return tutorial.IsPartCompleted(tutorialPartName) == isPartCompleted;
            }

            return true;
        }
    }
}
