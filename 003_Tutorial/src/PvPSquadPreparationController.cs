/*
 * Serves a BattleSquad's state to the screens shown before an arena fight. Target and formation
 * queries read the squad's soldiers, and SetTargetForSoldier and RemoveTargetForSoldier write
 * their targets. Every heal, revive and air strike check returns false, and the matching actions
 * throw InvalidOperationException. Update changes nothing itself and only raises Updated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;

/// <summary>
/// The player's squad before an arena fight: the player gives soldiers their targets and arranges
/// the formation. An arena fight takes no consumables: no heals, revives or air strikes.
/// </summary>
public sealed class PvPSquadPreparationController : IBattleSquadPreparationController, ISquadMetaController
{
    private readonly BattleSquad playerSquad;

    public PvPSquadPreparationController(BattleSquad playerSquad, IInventoryAccess<ConsumableItem> consumablesInventory)
    {
        AssertUtils.NotNull(playerSquad, "playerSquad");
        AssertUtils.NotNull(consumablesInventory, "consumablesInventory");

        this.playerSquad = playerSquad;
        ConsumablesStateProvider = new ConsumablesStateProvider(consumablesInventory);
        // Both consumable members share the provider built from the inventory, though the checks
        // below never allow a consumable to be used.
        ConsumableRefilling = new ConsumableRefilling(ConsumablesStateProvider);
    }

    public event Action Updated;

    public ISquadMetaController SquadMetaController
    {
        get { return this; }
    }

    /// <summary>
    /// Set from outside; IsLastWave is true while it is null.
    /// </summary>
    public BattleSquad NextOpponentSquad { get; set; }

    public List<BattleSoldier> PlayerDeadSoldiers
    {
        // Dead soldiers come from the whole squad, whereas wounded and alive soldiers come from
        // AliveSoldiers.
        get { return playerSquad.Soldiers.Where(soldier => !soldier.LifeMeasurements.HealthRecords.IsAlive).ToList(); }
    }

    public List<BattleSoldier> PlayerWoundedSoldiers
    {
        get { return playerSquad.AliveSoldiers.Where(soldier => soldier.LifeMeasurements.HealthRecords.IsWounded).ToList(); }
    }

    public List<BattleSoldier> PlayerAliveSoldiers
    {
        get { return playerSquad.AliveSoldiers; }
    }

    public bool IsLastWave
    {
        get { return NextOpponentSquad == null; }
    }

    public SoldierIdentity AirStrikeTarget
    {
        get { return playerSquad.AirStrikeTarget; }
    }

    public IDictionary<SoldierIdentity, SoldierIdentity> AttackerVictimPairs
    {
        get
        {
            // Only soldiers with a target appear, and ToDictionary throws if two soldiers share an
            // identity.
            return playerSquad.Soldiers
                .Where(soldier => soldier.TargetVictim != null)
                .ToDictionary(soldier => soldier.Identity, soldier => soldier.TargetVictim);
        }
    }

    /// <summary>
    /// Each soldier's id and its place in the formation.
    /// </summary>
    public IDictionary<int, int> AttackerArrangement
    {
        get
        {
            // Keyed by soldier id; each value is the formation index of the soldier's initial
            // position.
            return playerSquad.Soldiers.ToDictionary(
                soldier => soldier.Identity.Id,
                soldier => DispositionUtils.GetFighterIndexByPosition(soldier.InitialPosition));
        }
    }

    /// <summary>
    /// Army editing is turned off for an arena fight.
    /// </summary>
    public bool IsEditArmyAvailable
    {
        get { return false; }
    }

    public bool IsHealingsAvailable
    {
        get { return false; }
    }

    public bool IsAirStrikeAvailable
    {
        get { return false; }
    }

    public IConsumableRefilling ConsumableRefilling { get; private set; }

    public IConsumablesStateProvider ConsumablesStateProvider { get; private set; }

    public void Update()
    {
        var handler = Updated;
        if (handler != null)
        {
            handler();
        }
    }

    public BattleSoldier GetBattleSoldier(SoldierIdentity soldierId)
    {
        // Identities are compared with ==. An id with no soldier throws ArgumentException, which
        // IsTargetExistForSoldier, the target setters and GetSoldierPresentationData pass on to
        // their callers.
        var soldier = playerSquad.Soldiers.FirstOrDefault(item => item.Identity == soldierId);
        if (soldier == null)
        {
            throw new ArgumentException(string.Format("There is no soldier with id {0} in players squad", soldierId));
        }

        return soldier;
    }

    public bool IsTargetExistForSoldier(SoldierIdentity attackerId)
    {
        return GetBattleSoldier(attackerId).TargetVictim != null;
    }

    public bool CanSetAirStrike(SoldierIdentity soldierId)
    {
        return false;
    }

    public bool CanHeal(int soldierId)
    {
        return false;
    }

    public bool CanRevive(int soldierId)
    {
        return false;
    }

    public void HealSoldier(SoldierIdentity soldierId)
    {
        throw new InvalidOperationException("Soldiers are not healed in an arena fight.");
    }

    public void ReanimateSoldier(SoldierIdentity soldierId)
    {
        throw new InvalidOperationException("Soldiers are not revived in an arena fight.");
    }

    public void SetAirStrike(SoldierIdentity soldierId)
    {
        throw new InvalidOperationException("There is no air strike in an arena fight.");
    }

    public void RemoveAirStrike()
    {
        // Clears any target already set on the squad, even though SetAirStrike refuses to set one.
        playerSquad.AirStrikeTarget = null;
    }

    public void SetTargetForSoldier(SoldierIdentity attackerId, SoldierIdentity victimId)
    {
        // The victim is stored without being checked against any squad.
        GetBattleSoldier(attackerId).TargetVictim = victimId;
    }

    public void RemoveTargetForSoldier(SoldierIdentity attackerId)
    {
        GetBattleSoldier(attackerId).TargetVictim = null;
    }

    /// <summary>
    /// The army soldier and its share of health left in the fight.
    /// </summary>
    public Dranera.Troopers.Common.Tuple<ISoldier, float> GetSoldierPresentationData(int id)
    {
        // The identity pairs the id with the player squad's camp. Health is cast to float before
        // the division, so 30 health out of 120 gives 0.25.
        var records = GetBattleSoldier(new SoldierIdentity(id, playerSquad.Camp)).LifeMeasurements.HealthRecords;
        // The soldier comes from the game's player army by the same id, not from the battle squad.
        ISoldier soldier = GameContext.Game.Player.Army.GetSoldier(id);
        return new Dranera.Troopers.Common.Tuple<ISoldier, float>(soldier, (float)records.Health / records.MaxHealth);
    }
}
