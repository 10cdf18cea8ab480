/*
 * Keeps the player's chosen fighters as a map from squad slot to soldier passport and looks the
 * soldiers up through the army on each query. A saved copy of the setup lets RestoreState roll
 * back edits. SynchronizeFightingSquad compares the current and saved slot-to-id maps and hands
 * the current map to the subclass only when they differ.
 */
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;
using System.Collections.Generic;
using System.Linq;

public abstract class PlayerFightingSquad : IPlayerFightingSquad, IFightingSquad {
    private readonly IArmy army;

    protected IDictionary<int, ISoldierPassport> fighters;
    /// <summary>
    /// Starts as the same dictionary instance as fighters, and SaveState later replaces it with a
    /// copy.
    /// </summary>
    protected IDictionary<int, ISoldierPassport> previousFightersSetup;

    protected PlayerFightingSquad(IArmy army, IDictionary<int, int> fightersIndices)
    {
        this.army = army;
        SetFighters(fightersIndices);
        previousFightersSetup = fighters;
    }

    public abstract int Capacity { get; }

    public abstract int MaxCapacity { get; }

    public bool IsEmpty {
        get { return fighters.Count == 0; }
    }

    public int SquadRating {
        get { return GetFighters().Sum(s => s.Rating); }
    }

    public int SoldiersCount {
        get { return fighters.Count; }
    }

    public void SetFighters(IDictionary<int, ISoldierPassport> fightersSetup)
    {
        // Before the swap, the old fighters are recomputed against an empty squad so they drop
        // synergy from this one. The cast requires every soldier the army returns here to be a
        // PlayerSoldier.
        foreach (var item in GetFighters()) {
            ((PlayerSoldier)item).UpdateSynergySkillsState(new EmptyFightingSquad());
        }

        fighters = fightersSetup;

        foreach (var item in GetFighters()) {
            ((PlayerSoldier)item).UpdateSynergySkillsState(this);
        }
    }

    public void SetFighters(IDictionary<int, int> fightersIndices)
    {
        // Keys are squad slots and values are soldier ids. First throws InvalidOperationException
        // if an id is not in the army. Unlike the passport overload, this one leaves synergy state
        // untouched.
        var result = new Dictionary<int, ISoldierPassport>(fightersIndices.Count);
        var armySoldiers = army.GetSoldiers();
        foreach (var soldierSetupData in fightersIndices) {
            var soldier = armySoldiers.First(s => s.Passport.Id == soldierSetupData.Value);
            result.Add(soldierSetupData.Key, soldier.Passport);
        }

        fighters = result;
    }

    public bool IsFighter(ISoldierPassport soldierPassport)
    {
        return fighters.Values.Contains(soldierPassport);
    }

    public bool HasFighter(SoldierSignature soldierSignature)
    {
        foreach (var fighter in fighters) {
            var soldierPassport = fighter.Value;
            if (soldierPassport.Signature.Equals(soldierSignature)) {
                return true;
            }
        }
        return false;
    }

    IList<ISoldier> IFightingSquad.GetFighters()
    {
        return GetFighters().Select(item => item as ISoldier).ToList();
    }

    public IList<IPlayerSoldier> GetFighters()
    {
        var result = new List<IPlayerSoldier>();
        // Soldiers come back in slot-map enumeration order. Slots whose soldier the army no longer
        // returns are skipped, so the result can be shorter than SoldiersCount.
        foreach (var fightingUnit in GetFighterIndexedIds()) {
            var soldier = army.GetSoldier(fightingUnit.Value);
            if (soldier != null) {
                result.Add(soldier);
            }
        }

        return result;
    }

    public IPlayerSoldier GetFighterByIndex(int index)
    {
        var fighterIndexedIds = GetFighterIndexedIds();
        if (fighterIndexedIds.ContainsKey(index)) {
            return army.GetSoldier(fighterIndexedIds[index]);
        }
        return null;
    }

    public IEnumerable<BattleSoldierInfo> GetBattleSoldiersInfo()
    {
        var result = new List<BattleSoldierInfo>(fighters.Count);
        // Each slot key is passed to ToSoldierInfo together with the Attacker camp. Passports
        // whose soldier is gone from the army produce no entry.
        foreach (var fightingUnit in fighters) {
            var soldier = army.GetSoldier(fightingUnit.Value.Id);
            if (soldier == null) {
                continue;
            }
            var soldierInfo = BattleUtils.ToSoldierInfo(soldier, Camp.Attacker, fightingUnit.Key);
            result.Add(soldierInfo);
        }

        return result;
    }

    public void SaveState()
    {
        previousFightersSetup = new Dictionary<int, ISoldierPassport>(fighters);
    }

    public void RestoreState()
    {
        // Goes through the synergy-updating overload, so the restored fighters rejoin this squad's
        // synergy.
        SetFighters(previousFightersSetup);
    }

    public void Reset()
    {
        SetFighters(new Dictionary<int, ISoldierPassport>());
    }

    public void SynchronizeFightingSquad()
    {
        var currentSquadSoldiers = GetFighterIndexedIds();
        var previousSquadSoldiers = GetFighterIndexedIds(previousFightersSetup);
        // Only slot-to-id pairs are compared, so the subclass is called only when IsSameSet finds
        // the maps differ. The baseline moves only through SaveState.
        if (!currentSquadSoldiers.IsSameSet(previousSquadSoldiers)) {
            ProcessFightingSquadSyncronization(currentSquadSoldiers);
        }
    }

    protected abstract void ProcessFightingSquadSyncronization(Dictionary<int, int> currentSquadSoldiers);

    private Dictionary<int, int> GetFighterIndexedIds()
    {
        return GetFighterIndexedIds(fighters);
    }

    private Dictionary<int, int> GetFighterIndexedIds(IDictionary<int, ISoldierPassport> fromCollection)
    {
        var result = new Dictionary<int, int>(fromCollection.Count);
        foreach (var fightingUnit in fromCollection) {
            result.Add(fightingUnit.Key, fightingUnit.Value.Id);
        }
        return result;
    }
}
