/*
 * Pairs a soldier's experience total with its rank, both freely settable.
 */
using Dranera.Troopers.Common;

public sealed class PlayerSoldierProgressData
{
    public int Experience { get; set; }
    public SoldierRank Rank { get; set; }
}
