/*
 * One current soldier out of a line of passports, with a CanSwitchCurrentSoldier flag, switching,
 * and show or hide of the current one.
 */
using System.Collections.Generic;

public interface ISoldiersPreview {
	ISoldierPassport CurrentSoldier { get;}
	IList<ISoldierPassport>	SoldiersLine { get; }
	bool CanSwitchCurrentSoldier { get; }

	void SwitchCurrentSoldier(ISoldierPassport soldierPassport);
	void HideCurrent();
	void ShowCurrent();
}
