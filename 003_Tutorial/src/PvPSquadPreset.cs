/*
 * Represents one stored arena lineup. The preset's soldier ids are resolved against the army once,
 * at construction, and those soldiers drive availability, the combined cooldown reset price and
 * the cooldown reset. Delete removes the data from storage under the arena id.
 */
using Dranera.Troopers.Common;
using System.Collections.Generic;
using System.Linq;

public class PvPSquadPreset {
    private readonly PvPSquadPresetData presetData;
    private readonly PvPSquadPresetsStorage storage;
    private readonly string arenaId;

    public PvPSquadPreset(PvPSquadPresetData presetData, IArmy army, PvPSquadPresetsStorage storage, string arenaId)
    {
        this.presetData = presetData;
        this.storage = storage;
        this.arenaId = arenaId;

        PresetSoldiers = CreateSoldiers(presetData, army);
    }

    public IList<PlayerSoldier> PresetSoldiers { get; private set; }

    public bool IsAvailable {
        get { return !PresetSoldiers.Any(item => item.PvPCooldown.CooldownActive); }
    }

    public Price ResetCooldownPrice {
        get {
            // Amounts are summed across all soldiers, but the currency type comes from the first
            // soldier alone. First throws on an empty preset.
            var sum = PresetSoldiers.Sum(item => item.PvPCooldown.ResetCooldownTimerPrice.Amount);
            var priceType = PresetSoldiers.First().PvPCooldown.ResetCooldownTimerPrice.Type;
            return new Price(priceType, sum);
        }
    }

    public void Delete()
    {
        storage.RemovePreset(presetData, arenaId);
    }

    public void ResetCooldownTimer()
    {
        foreach (var soldier in PresetSoldiers) {
            soldier.PvPCooldown.ResetCooldownTimer();
        }
    }

    public bool ConsistOfSoldiers(IEnumerable<ISoldierPassport> soldiers)
    {
        // True when every preset soldier's id appears among the given passports. Extra passports
        // are allowed, and an empty preset yields true.
        return PresetSoldiers.All(
            presetSoldier => soldiers.Any(
                soldier => soldier.Id == presetSoldier.Passport.Id
            ));
    }

    private IList<PlayerSoldier> CreateSoldiers(PvPSquadPresetData data, IArmy army)
    {
        var presetSoldierIds = data.SoldierIds;
        var armySoldiers = army.GetSoldiers();
        // Keeps the stored id order, and any id with no matching army soldier becomes a null
        // entry.
        var soldiers = presetSoldierIds
            .Select(id => armySoldiers.FirstOrDefault(item => item.Passport.Id == id))
            .ToList();

        return soldiers;
    }
}
