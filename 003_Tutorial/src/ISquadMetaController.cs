/*
 * Squad-level availability flags, consumable refilling and state, heal and revive checks by
 * soldier id, and a soldier paired with a float for presentation.
 */
using Dranera.Troopers.Common;

public interface ISquadMetaController {
	bool IsEditArmyAvailable { get; }
	bool IsHealingsAvailable { get; }
	bool IsAirStrikeAvailable { get; }
	IConsumableRefilling ConsumableRefilling { get; }
	IConsumablesStateProvider ConsumablesStateProvider { get; }

	bool CanHeal(int soldierId);
	bool CanRevive(int soldierId);
	Tuple<ISoldier, float> GetSoldierPresentationData(int id);
}
