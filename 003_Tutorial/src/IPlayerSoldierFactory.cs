/// <summary>
/// Builds a PlayerSoldier from soldier data, from a recruitment result, or from an existing soldier
/// plus a rookie count.
/// </summary>
public interface IPlayerSoldierFactory {
	PlayerSoldier Create(PersonSoldierData soldierData);
	PlayerSoldier Create(RecruitmentResultData soldierRecruitmentData);
	PlayerSoldier Create(PlayerSoldier duplicatedSoldier, int duplicatedRookiesCount);
}
