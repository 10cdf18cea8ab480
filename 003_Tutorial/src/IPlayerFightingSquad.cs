/*
 * A player's fighting squad with current and maximum capacity, fighter lookup, save and restore of
 * its state, and a reset.
 */
using System.Collections.Generic;

public interface IPlayerFightingSquad : IFightingSquad {
	int Capacity { get; }
	int MaxCapacity { get; }

	IList<IPlayerSoldier> GetFighters();

	/// <summary>
	/// Two overloads follow: fighters given by ISoldierPassport or by int index, each keyed by an
	/// int.
	/// </summary>
	void SetFighters(IDictionary<int, ISoldierPassport> fightersSetup);
	void SetFighters(IDictionary<int, int> fightersIndices);
	void SynchronizeFightingSquad();

	IPlayerSoldier GetFighterByIndex(int index);

	void SaveState();
	void RestoreState();

	void Reset();
}
