using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;

/// <summary>
/// The squads that fought in an arena, saved so the player can field them again. A squad is saved
/// once; a preset whose soldier has left the army is no longer offered.
/// </summary>
public sealed class PvPSquadPresetsManager
{
    private readonly IArenaIdentity arenaIdentity;
    private readonly IArmy army;
    private readonly PvPSquadPresetsStorage storage = new PvPSquadPresetsStorage();

    public PvPSquadPresetsManager(IArenaIdentity arenaIdentity, IArmy army)
    {
        AssertUtils.NotNull(arenaIdentity, "arenaIdentity");
        AssertUtils.NotNull(army, "army");

        this.arenaIdentity = arenaIdentity;
        this.army = army;
    }

    public IList<PvPSquadPreset> GetPresets()
    {
        return storage.GetPresets(arenaIdentity.ArenaId)
                      .Where(preset => preset.SoldierIds.All(army.HasSoldier))
                      .Select(preset => new PvPSquadPreset(preset, army, storage, arenaIdentity.ArenaId))
                      .ToList();
    }

    public void AddPreset(IList<ISoldierPassport> soldiers)
    {
        AssertUtils.NotNull(soldiers, "soldiers");

        if (soldiers.Count == 0 || ContainPreset(soldiers))
        {
            return;
        }

        storage.AddPreset(new PvPSquadPresetData(soldiers.Select(soldier => soldier.Id)), arenaIdentity.ArenaId);
    }

    /// <summary>
    /// True when a saved preset holds exactly these soldiers.
    /// </summary>
    public bool ContainPreset(IEnumerable<ISoldierPassport> soldiers)
    {
        var soldierIds = soldiers.Select(soldier => soldier.Id).ToList();
        return storage.GetPresets(arenaIdentity.ArenaId).Any(preset => preset.HasSameSoldiers(soldierIds));
    }
}
