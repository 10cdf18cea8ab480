using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Keeps the signed-in player's saved arena squads, per arena, in the player's preferences.
/// </summary>
public sealed class PvPSquadPresetsStorage
{
    private const string STORAGE_KEY_FORMAT = "PvPSquadPresets_{0}";

    private readonly IDataSerializer serializer = new TroopersSerializer();

    public IList<PvPSquadPresetData> GetPresets(string arenaId)
    {
        return AuthorizedPlayerPrefs.GetPlayerPrefsList<PvPSquadPresetData>(GetStorageKey(arenaId), serializer);
    }

    public void AddPreset(PvPSquadPresetData preset, string arenaId)
    {
        AssertUtils.NotNull(preset, "preset");

        var presets = GetPresets(arenaId);
        presets.Add(preset);
        StorePresets(presets, arenaId);
    }

    /// <summary>
    /// Removes every saved preset of the arena with the same soldiers.
    /// </summary>
    public void RemovePreset(PvPSquadPresetData preset, string arenaId)
    {
        AssertUtils.NotNull(preset, "preset");

        var presets = GetPresets(arenaId).Where(item => !item.HasSameSoldiers(preset.SoldierIds)).ToList();
        StorePresets(presets, arenaId);
    }

    private void StorePresets(IList<PvPSquadPresetData> presets, string arenaId)
    {
        AuthorizedPlayerPrefs.SetPlayerPrefsList(GetStorageKey(arenaId), presets, serializer);
    }

    private static string GetStorageKey(string arenaId)
    {
        return string.Format(STORAGE_KEY_FORMAT, arenaId);
    }
}
