/*
 * A line of soldier passports that can be shown or hidden, with each soldier's disposition and a
 * SoldierSelected event.
 */
using System;
using System.Collections.Generic;

public interface ISoldiersDispositionController {
	event Action<SoldierDispositionInfo> SoldierSelected;
	IList<ISoldierPassport>	SoldiersLine { get; }

	SoldierDispositionInfo GetSoldierDisposition(ISoldierPassport soldierPassport);
	void ShowSoldiers();
	void HideSoldiers();
}
