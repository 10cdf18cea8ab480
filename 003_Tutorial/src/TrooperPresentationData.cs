/*
 * Holds one owned soldier together with the flags and the two sort positions the presenter
 * computes for its list card.
 */
using Dranera.Troopers.Common;

public class TrooperPresentationData 
{
	public PlayerSoldier Soldier { get; set; }

	public bool IsOnMission { get; set; }

	public bool HasUpgradableEquipment { get; set; }

	public UICollectedTrooperListCard.RankUpStatus RankUpStatus { get; set; }

	public SoldierRank NextRank { get; set; }

	public int PositionByRating { get; set; }

	public int PositionByRarity { get; set; }
}
