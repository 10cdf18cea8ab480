using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common.Simulation;

/// <summary>
/// A squad as it enters a battle: its name, the number of places it has and its soldiers, who get
/// their start positions when the squad is placed.
/// </summary>
public sealed class BattleSquadInfo : IDispositionSquad
{
    public BattleSquadInfo(IEnumerable<BattleSoldierInfo> soldiers, int capacity, string name)
    {
        AssertUtils.NotNull(soldiers, "soldiers");
        AssertUtils.IsValidArg(capacity > 0, "capacity");

        Soldiers = soldiers.ToList();
        Capacity = capacity;
        Name = name;
    }

    public List<BattleSoldierInfo> Soldiers { get; private set; }

    public int Capacity { get; private set; }

    public string Name { get; private set; }

    public IEnumerable<IDispositionObject> DispositionObjects
    {
        get { return Soldiers.Cast<IDispositionObject>(); }
    }
}
