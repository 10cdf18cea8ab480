/*
 * Records when each soldier was last used, keyed by soldier id, and persists the map to player
 * prefs under a fixed key. The map is loaded once in the constructor and written back after every
 * UseSoldier call.
 */
using System;
using System.Collections.Generic;

public class ReserveSoldierSlotsUsageStorage
{
    private const string RESERVE_SOLDIER_SLOTS_USAGE_STATE_KEY = "ReserveSoldierSlotsUsageState";

    private readonly Dictionary<int, DateTime> usageTimestamps;
    private readonly IDataSerializer serializer = new TroopersSerializer();

    public ReserveSoldierSlotsUsageStorage()
    {
        usageTimestamps = Load();
    }

    public void UseSoldier(ISoldierPassport soldierPassport)
    {
        // Using a soldier again overwrites its earlier timestamp.
        usageTimestamps[soldierPassport.Id] = ServerTime.UtcNow;
        Save();
    }

    public DateTime GetSoldierUsageTimestamp(int soldierId)
    {
        // Unknown ids return DateTime.MinValue, which is earlier than any recorded time.
        return usageTimestamps.ContainsKey(soldierId) ? usageTimestamps[soldierId] : DateTime.MinValue;
    }

    private Dictionary<int, DateTime> Load()
    {
        Dictionary<int, DateTime> state = AuthorizedPlayerPrefs.GetPlayerPrefsObject<Dictionary<int, DateTime>>(
            RESERVE_SOLDIER_SLOTS_USAGE_STATE_KEY,
            serializer);

        // When the load returns null, the storage starts with an empty map.
        return state ?? new Dictionary<int, DateTime>();
    }

    private void Save()
    {
        AuthorizedPlayerPrefs.SetPlayerPrefsObject(RESERVE_SOLDIER_SLOTS_USAGE_STATE_KEY, usageTimestamps, serializer);
    }
}
