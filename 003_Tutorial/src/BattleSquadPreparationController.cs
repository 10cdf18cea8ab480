/*
 * Links a player BattleSquad to mission-level squad preparation between battle waves. It reports
 * dead, wounded and alive soldiers, sets per-soldier attack targets and an air strike target, and
 * heals or revives soldiers, passing these choices to the mission controller by integer id. Events
 * from the mission controller are relayed through this class's own Updated and
 * ConsumableItemsChanged events. On Updated, while the battle is not running, the player squad is
 * rebuilt from the mission's fighting squad. The constructor subscribes to the mission controller
 * and Clear unsubscribes, so Clear must be called when the instance is discarded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;
using Dranera.Troopers.Common
    . Simulation;

public sealed class  BattleSquadPreparationController 
{
    private readonly Battle battle;
    private readonly MissionSquadPreparationController missionSquadPreparationController;
    private readonly BattleSquad playerSquad;

    public BattleSquadPreparationController(Battle battle, BattleSquad playerSquad, MissionSquadPreparationController missionSquadPreparationController)
    {
        this.battle = battle;
        this.missionSquadPreparationController = missionSquadPreparationController;
        this.playerSquad = playerSquad;
        // These subscriptions keep this instance referenced by the mission controller until Clear
        // removes both handlers.
        this.missionSquadPreparationController.ConsumableItemsChanged += MissionSquadPreparationController_ConsumableItemsChanged;
        this.missionSquadPreparationController.Updated += MissionSquadPreparationController_Updated;
    }

    public event Action Updated;

    public event Action ConsumableItemsChanged;

    /// <summary>
    /// The mission controller itself serves as the refilling interface, so callers act on it
    /// directly.
    /// </summary>
    public IConsumableRefilling ConsumableRefilling
    {
        get
        {
            return missionSquadPreparationController;
        }
    }

    public  BattleSquad NextOpponentSquad
    {
        get; set; 
    }

    /// <summary>
    /// Each read builds a new list from the current health records, so the returned list does not
    /// follow later changes to the squad.
    /// </summary>
    public List<BattleSoldier> PlayerDeadSoldiers
    {
        get 
        {
            BattleSoldier[] soldiers = playerSquad.Soldiers;
            var deadSoldiers = new List<BattleSoldier>(soldiers.Length);
            for (int i = 0; i < soldiers.Length; i++)
            {
                BattleSoldier soldier = soldiers[i];
                if (!soldier.LifeMeasurements.HealthRecords.IsAlive)
                {
                    deadSoldiers.Add(soldier);
                }
            }

            return deadSoldiers;
        }
    }

    /// <summary>
    /// A soldier counts as wounded only while alive, so a dead soldier never appears here even if
    /// flagged as wounded.
    /// </summary>
    public List<BattleSoldier> PlayerWoundedSoldiers
    {
        get 
        {
            BattleSoldier[] soldiers = playerSquad.Soldiers;
            var woundedSoldiers = new List<BattleSoldier>(soldiers.Length);
            for (int i = 0; i < soldiers.Length; i++)
            {
                BattleSoldier soldier = soldiers[i];
                if (soldier.LifeMeasurements.HealthRecords.IsAlive && soldier.LifeMeasurements.HealthRecords.IsWounded)
                {
                    woundedSoldiers.Add(soldier);
                }
            }

            return woundedSoldiers;
        }
    }

    public List<BattleSoldier> PlayerAliveSoldiers
    {
        get 
        {
            BattleSoldier[] soldiers = playerSquad.Soldiers;
            var aliveSoldiers = new List<BattleSoldier>(soldiers.Length);
            for (int i = 0; i < soldiers.Length; i++)
            {
                BattleSoldier soldier = soldiers[i];
                if (soldier.LifeMeasurements.HealthRecords.IsAlive)
                {
                    aliveSoldiers.Add(soldier);
                }
            }

            return aliveSoldiers;
        }
    }

    /// <summary>
    /// True whenever no next opponent squad has been assigned, including before it is ever set.
    /// </summary>
    public bool IsLastWave
    {
        get
        {
            return NextOpponentSquad == null;
        }
    }

    /// <summary>
    /// The value is stored on the player squad itself. Within this class, only SetAirStrike and
    /// RemoveAirStrike change it.
    /// </summary>
    public SoldierIdentity AirStrikeTarget
    {
        get
        {
            return playerSquad.AirStrikeTarget;
        }

        private set
        {
            playerSquad.AirStrikeTarget = value;
        }
    }

    /// <summary>
    /// Soldiers without a target are left out, so an empty result means no targets were chosen.
    /// Dictionary.Add throws if two soldiers share the same identity.
    /// </summary>
    public Dictionary<SoldierIdentity, SoldierIdentity> AttackerVictimPairs
    {
        get
        {
            BattleSoldier[] battleSquadSoldiers = playerSquad.Soldiers;
            var attackerVictimPairs = new Dictionary<SoldierIdentity, SoldierIdentity>(battleSquadSoldiers.Length);
            for (int i = 0; i < battleSquadSoldiers.Length; i++)
            {
                BattleSoldier attackerSoldier = battleSquadSoldiers[i];
                if (attackerSoldier.TargetVictim != null)
                {
                    attackerVictimPairs.Add(attackerSoldier.Identity, attackerSoldier.TargetVictim);
                }
            }

            return attackerVictimPairs;
        }
    }

    public void Update()
    {
        OnUpdated();
    }

    public void Clear()
    {
        missionSquadPreparationController.ConsumableItemsChanged -= MissionSquadPreparationController_ConsumableItemsChanged;
        missionSquadPreparationController.Updated -= MissionSquadPreparationController_Updated;
    }

    /// <summary>
    /// Linear search over the squad. An unknown id throws ArgumentException, and every method below
    /// that looks up a soldier passes that exception on.
    /// </summary>
    public BattleSoldier GetBattleSoldier(SoldierIdentity soldierId)
    {
        foreach (BattleSoldier soldier in playerSquad.Soldiers)
        {
            if (soldier.Identity == soldierId)
            {
                return soldier;
            }
        }

        throw new ArgumentException(string.Format("There is no soldier with id {0} in players squad", soldierId));
    }

    public bool IsTargetExistForSoldier(SoldierIdentity attackerId)
    {
        BattleSoldier soldier = GetBattleSoldier(attackerId);
        return soldier.TargetVictim != null;
    }

    /// <summary>
    /// Only soldiers from a camp other than the player's can be chosen as air strike targets.
    /// </summary>
    public bool CanSetAirStrike(SoldierIdentity soldierId)
    {
        bool canSetAirStrike = soldierId.Camp != playerSquad.Camp;
        return canSetAirStrike;
    }

    /// <summary>
    /// The local soldier is healed first, then the mission controller is told using the integer id.
    /// </summary>
    public void HealSoldier(SoldierIdentity soldierId)
    {
        BattleSoldier battleSoldier = GetBattleSoldier(soldierId);
        battleSoldier.LifeMeasurements.Heal();
        missionSquadPreparationController.HealSoldier(soldierId.Id);
    }

    /// <summary>
    /// Order matters: the mission controller revives first, so the health copied afterwards from
    /// its mission squad reflects the revived state and replaces whatever Reanimate set locally.
    /// </summary>
    public void ReanimateSoldier(SoldierIdentity soldierId)
    {
        BattleSoldier battleSoldier = GetBattleSoldier(soldierId);
        missionSquadPreparationController.ReviveSoldier(soldierId.Id);
        battleSoldier.LifeMeasurements.Reanimate();
        battleSoldier.LifeMeasurements.HealthRecords.Health = missionSquadPreparationController.MissionSquad.GetSoldier(soldierId.Id).Health;
    }

    public void SetAirStrike(SoldierIdentity soldierId)
    {
        AirStrikeTarget = soldierId;
    }

    public void RemoveAirStrike()
    {
        AirStrikeTarget = null;
    }

    public void SetTargetForSoldier(SoldierIdentity attackerId, SoldierIdentity victimId)
    {
        BattleSoldier battleSoldier = GetBattleSoldier(attackerId);
        battleSoldier.TargetVictim = victimId;
    }

    public void RemoveTargetForSoldier(SoldierIdentity attackerId)
    {
        BattleSoldier battleSoldier = GetBattleSoldier(attackerId);
        battleSoldier.TargetVictim = null;
    }

    /// <summary>
    /// Nothing is sent when there are neither attack targets nor an air strike. Otherwise the pairs
    /// become an int-keyed dictionary, and the air strike is passed as its id or as null.
    /// </summary>
    public void SetupBattleWave()
    {
        if (AttackerVictimPairs.Count == 0 && AirStrikeTarget == null)
        {
            return;
        }

        Dictionary<int, int> attackerVictimPairs =
            AttackerVictimPairs.Select(p => new kp<int, int>(p.Key.Id, p.Value.Id)).ToDictionary(p => p.Id, p => p.Key);
        missionSquadPreparationController.SetupBattleWave(attackerVictimPairs, AirStrikeTarget == null ? (int?) null : AirStrikeTarget.Id);
    }

    public int GetConsumablesCount(ConsumableItemName name)
    {
        return missionSquadPreparationController.GetConsumablesCount(name);
    }

    public int GetConsumablesLimit(ConsumableItemName name)
    {
        return missionSquadPreparationController.GetConsumablesLimit(name);
    }

    private void MissionSquadPreparationController_ConsumableItemsChanged()
    {
        OnConsumableItemsChanged();
    }

    /// <summary>
    /// While the battle is running, the local squad is left as it is and only Updated is raised.
    /// Otherwise the mission soldiers are converted and placed using the player's fighting squad
    /// capacity and name. They are then pushed into the player squad before subscribers are
    /// notified.
    /// </summary>
    private void MissionSquadPreparationController_Updated()
    {
        if (!battle.IsRunning)
        {
            var soldiers = new List<BattleSoldierInfo>(missionSquadPreparationController.MissionSquad.MissionFightingSquad.Select(BattleUtils.ToSoldierInfo));
            var squadInfo = new BattleSquadInfo(soldiers, GameContext.Game.Player.PvEProgress.FightingSquad.Capacity, GameContext.Game.Player.Identity.Name);
            DispositionUtils.PlaceSquad(squadInfo);
            playerSquad.Update(soldiers);
        }

        OnUpdated();
    }
    
    /// <summary>
    /// Copying the delegate to a local avoids calling null if the last handler is removed between
    /// the check and the call.
    /// </summary>
    private void OnUpdated()
    {
        Action handler = Updated;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnConsumableItemsChanged()
    {
        Action handler = ConsumableItemsChanged;
        if (handler != null)
        {
            handler();
        }
    }
}
