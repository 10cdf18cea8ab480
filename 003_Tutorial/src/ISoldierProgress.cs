/*
 * A soldier's rank, with Level and LevelInRank as ints.
 */
using Dranera.Troopers.Common;

public interface ISoldierProgress {
	SoldierRank Rank { get; }
	int Level { get; }
	int LevelInRank { get; }
}
