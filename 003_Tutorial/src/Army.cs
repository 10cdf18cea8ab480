using System;
using System.Collections.Generic;
using System.Linq;

using Dranera.Troopers.Common;


/// <summary>
/// Represents player's army
/// Contains all player's soldier in the single collection
/// </summary>
public sealed class Army : IArmy
{
	private List<PlayerSoldier> soldiers = new List<PlayerSoldier>();

	/// <summary>
	/// Creates the instance
	/// </summary>
	/// <param name="soldiers">Collection of soldiers</param>
	public Army(IEnumerable<PlayerSoldier> soldiers)
	{
		// The constructor does not compute BestSoldier, so it stays null until the first Update.
		// This allows an army to be built empty.
		SetSoldiers(soldiers);
	}

	public event Action Updated;

	public event Action BestSoldierChanged;

	public SoldierSignature BestSoldier { get; private set; }

	public bool HasSoldier(int id)
	{
		var soldier = GetSoldier(id);
		return soldier != null;
	}

	public bool HasSoldier(SoldierSignature signature)
	{
		var soldier = GetSoldier(signature);
		return soldier != null;
	}

	public PlayerSoldier GetSoldier(int id)
	{
		foreach (var soldier in soldiers)
		{
			if (soldier.Passport.Id == id)
			{
				return soldier;
			}
		}

		return null;
	}

	public PlayerSoldier GetSoldier(SoldierSignature signature)
	{
		foreach (var soldier in soldiers)
		{
			if (soldier.Passport.Signature.Equals(signature))
			{
				return soldier;
			}
		}

		return null;
	}

	/// <summary>
	/// Returns all soldiers from this army
	/// </summary>
	/// <returns>Collection of all soldiers</returns>
	public IList<PlayerSoldier> GetSoldiers()
	{
		// Returns a copy, so callers can add or remove items without touching the army's own list.
		return soldiers.ToList();
	}

	/// <summary>
	/// Finds and returns soldiers meets condition
	/// </summary>
	/// <param name="condition">The condition</param>
	/// <returns>Collection of soldiers</returns>
	public IList<PlayerSoldier> GetSoldiers(Predicate<PlayerSoldier> condition)
	{
		var result = new List<PlayerSoldier>(soldiers.Count);
		for (var i = 0; i < soldiers.Count; i++)
		{
			var soldier = soldiers[i];
			if (condition(soldier))
			{
				result.Add(soldier);
			}
		}

		return result;
	}

	/// <summary>
	/// Updates army soldiers
	/// </summary>
	/// <param name="soldiers">Collection of soldiers</param>
	public void Update(IEnumerable<PlayerSoldier> soldiers)
	{
		// Handlers must be unhooked from the old soldiers before the list is replaced. Otherwise a
		// soldier that is kept or dropped stays subscribed twice, or keeps driving best-soldier
		// updates.
		ResetSoldiers();
		SetSoldiers(soldiers);
		UpdateBestSoldier();

		OnUpdated();
	}

	private void ResetSoldiers()
	{
		foreach (var soldier in soldiers)
		{
			soldier.Progress.LevelUpgraded -= Soldier_ProgressChanged;
			soldier.Progress.RankUpgraded -= Soldier_ProgressChanged;
		}
	}

	private void SetSoldiers(IEnumerable<PlayerSoldier> soldiers)
	{
		// Copies the input into a new list, so later changes to the caller's collection do not
		// reach the army.
		this.soldiers = new List<PlayerSoldier>(soldiers);

		foreach (var soldier in this.soldiers)
		{
			soldier.Progress.LevelUpgraded += Soldier_ProgressChanged;
			soldier.Progress.RankUpgraded += Soldier_ProgressChanged;
		}
	}

	private void UpdateBestSoldier()
	{
		// Picks the soldier with the highest rarity, then rank, then level. An empty army has no
		// best soldier, and BestSoldier stays as it was.
		var bestSoldier =
			soldiers
				.OrderByDescending(s => s.Passport.Signature.Rarity)
				.ThenByDescending(s => s.Progress.Rank)
				.ThenByDescending(s => s.Progress.Level)
				.Select(s => s.Passport.Signature)
				.FirstOrDefault();

		// BestSoldierChanged is raised only when the signature actually differs, so a repeated
		// update with the same leader stays silent.
		if (bestSoldier != null && (BestSoldier == null || !BestSoldier.Equals(bestSoldier)))
		{
			BestSoldier = bestSoldier;
			OnBestSoldierChanged();
		}
	}

	/// <summary>
	/// A level or rank upgrade on any soldier can change the ordering, so the best soldier is
	/// recomputed on each one.
	/// </summary>
	private void Soldier_ProgressChanged()
	{
		UpdateBestSoldier();
	}

	private void OnUpdated()
	{
		var handler = Updated;
		if (handler != null)
		{
			handler();
		}
	}
	
	private void OnBestSoldierChanged()
	{
		var handler = BestSoldierChanged;
		if (handler != null)
		{
			handler();
		}
	}
}
