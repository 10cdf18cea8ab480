using System.Linq;
using Dranera.Troopers.Common.Simulation;

/// <summary>
/// Places a battle squad's soldiers on the arena the way the shared rules do (001's
/// DefaultDispositionManager), and goes back from a player soldier's cell to its place in the
/// formation.
/// </summary>
public static class DispositionUtils
{
    /// <summary>
    /// Turns the soldiers' squad indexes into fighting indexes: in squad order, centred on the
    /// arena's depth as the shared rules centre a squad of that size.
    /// </summary>
    public static void ConvertToFightingIndex(BattleSoldierInfo[] soldiers)
    {
        AssertUtils.NotNull(soldiers, "soldiers");

        var ordered = soldiers.OrderBy(soldier => soldier.FighterIndex).ToList();
        for (int squadIndex = 0; squadIndex < ordered.Count; squadIndex++)
        {
            ordered[squadIndex].FighterIndex =
                Dranera.Troopers.Common.Simulation.DispositionUtils.ConvertToFightingIndex(squadIndex, ordered.Count);
        }
    }

    /// <summary>
    /// Gives every soldier of the squad its start position on a default arena.
    /// </summary>
    public static void PlaceSquad(BattleSquadInfo squadInfo)
    {
        AssertUtils.NotNull(squadInfo, "squadInfo");

        var dispositionManager = new DefaultDispositionManager(
            Dranera.Troopers.Common.Constants.DefaultArenaWidth,
            Dranera.Troopers.Common.Constants.DefaultArenaDepth);
        dispositionManager.PlaceSquad(squadInfo);
    }

    /// <summary>
    /// The fighting index of the player's (left) camp that the cell belongs to: the inverse of the
    /// shared rules' placement, which fills a column from its top row down.
    /// </summary>
    public static int GetFighterIndexByPosition(Position position)
    {
        AssertUtils.NotNull(position, "position");

        int depth = Dranera.Troopers.Common.Constants.DefaultArenaDepth;
        return position.X * depth + (depth - 1 - position.Y);
    }
}
