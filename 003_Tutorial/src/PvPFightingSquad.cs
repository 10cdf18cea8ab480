/*
 * A player squad for an arena. Capacity and allowed rarities come from the PvP configuration for
 * the arena's configuration id, and lineup changes are sent to the arena service. After a battle
 * the lineup is stored as a preset, its fighters go on cooldown and the squad is emptied. A change
 * timestamp is tracked alongside the soldiers' equipment change times.
 */
using Dranera.Troopers.Common;
using Dranera.Unity.Common.Core;
using System;
using System.Collections.Generic;
using System.Linq;

public sealed class PvPFightingSquad : PlayerFightingSquad, IChangeableItem {
    private readonly PvPConfiguration pvpConfiguration;
    private readonly IArenaComponent networkComponent;
    private readonly IArenaIdentity arenaIdentity;

    /// <summary>
    /// Set only by UpdateLastChangeTime, from server time.
    /// </summary>
    private DateTime lastChangeDateTime;

    public PvPFightingSquad(IArmy army, IDictionary<int, int> fightersIndices, IArenaComponent networkComponent,
        IArenaIdentity arenaIdentity) : base(army, fightersIndices)
    {
        this.networkComponent = networkComponent;
        this.arenaIdentity = arenaIdentity;

        pvpConfiguration = new GameConfigProvider().PvPConfiguration;
        PresetsManager = new PvPSquadPresetsManager(arenaIdentity, army);
    }

    public IList<Rarity> AllowedRarities {
        get {
            return pvpConfiguration
                .GetAllowedSoldiersRarities(arenaIdentity.ArenaConfigurationId)
                .ToList();
        }
    }

    public override int Capacity {
        get { return pvpConfiguration.GetFightingSquadCapacity(arenaIdentity.ArenaConfigurationId); }
    }

    public override int MaxCapacity {
        get { return Capacity; }
    }

    public DateTime LastChangeTimeStamp {
        get {
            // Max throws on an empty sequence, so this needs at least one fighter that the army
            // can resolve.
            var lastSoldierChangeDateTime = GetFighters().Max(item => item.EquipmentChangedAt);
            return lastSoldierChangeDateTime > lastChangeDateTime ? lastSoldierChangeDateTime : lastChangeDateTime;
        }
    }

    public bool HasCooldownedSoldiers {
        get { return GetFighters().Any(soldier => soldier.PvPCooldown.CooldownActive); }
    }

    public PvPSquadPresetsManager PresetsManager { get; private set; }

    public int GetAliveSquadSoldiersRating(IEnumerable<int> aliveSoldierIds)
    {
        // Example: fighters with ids 3 (rating 10) and 7 (rating 15) and alive ids {7} give 15.
        var alivedFighters = GetFighters().Where(soldier => aliveSoldierIds.Contains(soldier.Passport.Id));
        return alivedFighters.Sum(soldier => soldier.Rating);
    }

    public void ProcessSquadAfterBattle()
    {
        // Saving the preset and setting cooldowns both read the current fighters, so they must run
        // before Reset empties the squad.
        SaveSquadToPreset();
        SetCooldownForSquad();
        UpdateLastChangeTime();
        Reset();
    }

    protected override void ProcessFightingSquadSyncronization(Dictionary<int, int> currentSquadSoldiers)
    {
        IAsyncOperation<EventArgs> op = networkComponent.SetupSquad(arenaIdentity.ArenaId, currentSquadSoldiers);
        op.Send();
        UpdateLastChangeTime();
    }

    private void SaveSquadToPreset()
    {
        PresetsManager.AddPreset(GetFighters()
            .Select(item => item.Passport)
            .ToList());
    }

    private void SetCooldownForSquad()
    {
        foreach (var fighter in GetFighters()) {
            var timer = new SimpleTimer();
            // Each fighter gets its own timer, started with the configured cooldown duration.
            timer.Start(pvpConfiguration.SoldierCooldownDuration);
            var countdownTimer = new CountdownTimer(timer);
            fighter.PvPCooldown.Update(countdownTimer);
        }
    }

    private void UpdateLastChangeTime()
    {
        lastChangeDateTime = ServerTime.UtcNow;
    }
}
