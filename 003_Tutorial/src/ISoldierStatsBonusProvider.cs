/*
 * Source of a SoldierStatsImpact bonus, with a StatsBonusChanged event.
 */
using System;
using Dranera.Troopers.Common;

public interface ISoldierStatsBonusProvider {
	event Action StatsBonusChanged;
	SoldierStatsImpact GetSoldierStatsBonus();
}
