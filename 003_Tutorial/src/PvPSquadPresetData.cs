using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A saved arena squad: the ids of its soldiers.
/// </summary>
public sealed class PvPSquadPresetData
{
    public PvPSquadPresetData(IEnumerable<int> soldierIds)
    {
        AssertUtils.NotNull(soldierIds, "soldierIds");
        SoldierIds = soldierIds.ToList();
    }

    private PvPSquadPresetData()
    {
        SoldierIds = new List<int>();
    }

    public IList<int> SoldierIds { get; private set; }

    /// <summary>
    /// True when both presets hold the same soldiers, in any order.
    /// </summary>
    public bool HasSameSoldiers(IEnumerable<int> soldierIds)
    {
        var ids = soldierIds.ToList();
        return ids.Count == SoldierIds.Count && !ids.Except(SoldierIds).Any();
    }
}
