/*
 * Source of an AttackStatsImpact bonus; equipment, skills and stats all extend it.
 */
using Dranera.Troopers.Common;

public interface ISoldierAttackStatsBonusProvider {
	AttackStatsImpact GetAttackStatsBonus();
}
