/*
 * Holds the mission's soldiers and splits them into a fighting squad and a bench by FighterIndex.
 * Each rebuild or reorder raises Updated.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public sealed class MissionSquad
{
	private const int NOT_IN_FIGHTING_SQUAD_INDEX = -1;

	public List<MissionSoldier> MissionSoldiers { get; private set; }

	public List<MissionSoldier> MissionFightingSquad
	{
		get
		{
			// Builds a new list on every read, holding only soldiers with a non-negative index.
			return MissionSoldiers.Where((MissionSoldier s) => s.FighterIndex >= 0).ToList();
		}
	}

	public event Action Updated;

	public MissionSoldier GetSoldier(int id)
	{
		return MissionSoldiers.FirstOrDefault((MissionSoldier missionSoldier) => missionSoldier.Id == id);
	}

	/// <summary>
	/// Keeps only fighters whose id matches a passport id; unmatched ids are logged and skipped,
	/// and Updated fires once at the end.
	/// </summary>
	public void InitializeMissionSquad(IEnumerable<SoldierInMissionData> fighters, IList<ISoldier> soldiers)
	{
		MissionSoldiers = new List<MissionSoldier>(soldiers.Count);
		using (IEnumerator<SoldierInMissionData> enumerator = fighters.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				SoldierInMissionData soldierData = enumerator.Current;
				ISoldier soldier = soldiers.FirstOrDefault((ISoldier s) => s.Passport.Id.Equals(soldierData.Id));
				if (soldier != null)
				{
					MissionSoldiers.Add(new MissionSoldier(soldier, soldierData));
				}
				else
				{
					Logger.LogError(string.Format("Soldier with id {0} does not exist.", soldierData.Id), "UNGROUPED");
				}
			}
		}
		OnUpdated();
	}

	/// <summary>
	/// The given fighters come first, in their order; every other soldier is benched with -1 and
	/// appended as the same instance.
	/// </summary>
	public void UpdateMissionSoldiers(IEnumerable<MissionSoldier> fighters)
	{
		List<MissionSoldier> list = new List<MissionSoldier>(MissionSoldiers.Count);
		list.AddRange(fighters);
		foreach (MissionSoldier missionSoldier in MissionSoldiers)
		{
			if (!list.Exists((MissionSoldier s) => s.Id == missionSoldier.Id))
			{
				missionSoldier.SetFighterIndex(-1);
				list.Add(missionSoldier);
			}
		}
		MissionSoldiers = list;
		OnUpdated();
	}

	public bool HasAliveSoldiers()
	{
		// Benched soldiers don't count, so a living bench with a dead fighting squad gives false.
		return MissionFightingSquad.Any((MissionSoldier s) => s.Health > 0);
	}

	private void OnUpdated()
	{
		Action updated = this.Updated;
		if (updated != null)
		{
			updated();
		}
	}
}
