/*
 * Keeps one Army that starts empty and rebuilds its soldier list from either server army data or
 * recruitment results, always handing the whole new list to Army.Update. Soldiers come from the
 * injected factory, or, where an id is already in the army, reuse or replace the existing
 * instance. After each rebuild the runnables cache is refilled with the PvP cooldown timers of
 * soldiers whose cooldown is active, and GetRunnables hands out that cache.
 */
using System.Collections.Generic;

using Dranera.Troopers.Unity.Scheduler;


public sealed class ArmyStateController : IHasRunnables
{
	private readonly IPlayerSoldierFactory soldiersFactory;

	private readonly Army army;

	/// <summary>
	/// The same list instance is cleared and refilled on every update, so a caller holding the
	/// result of GetRunnables sees later changes.
	/// </summary>
	private List<IRunnable> runnablesCache = new List<IRunnable>();

	public ArmyStateController(IPlayerSoldierFactory soldiersFactory)
	{
		this.soldiersFactory = soldiersFactory;
		army = new Army(new PlayerSoldier[] { });
	}

	public IArmy Army { get { return army; } }

	/// <summary>
	/// When profileChanged is true every soldier is created anew; otherwise soldiers already in the
	/// army are updated in place and kept.
	/// </summary>
	public void UpdateArmy(ArmyData data, bool profileChanged)
	{
		var soldiers = GetSoldiers(data.Soldiers, profileChanged);
		army.Update(soldiers);

		UpdateRunnables(soldiers);
	}

	public void RecruitSoldiers(IList<RecruitmentResultData> recruitmentResult)
	{
		var soldiers = GetSoldiers(recruitmentResult);
		army.Update(soldiers);

		UpdateRunnables(soldiers);
	}

	public IEnumerable<IRunnable> GetRunnables()
	{
		return runnablesCache;
	}

	/// <summary>
	/// Starts from a copy of the current soldiers; the army itself is only changed later by
	/// Army.Update. A recruit whose id is already present replaces that soldier with a
	/// factory-built one carrying rookie.Count, and any other recruit is appended.
	/// </summary>
	private IEnumerable<PlayerSoldier> GetSoldiers(IList<RecruitmentResultData> recruitmentResult)
	{
		var currentSoldiers = army.GetSoldiers();
		foreach (var rookie in recruitmentResult)
		{
			if (army.HasSoldier(rookie.RookiePassport.Id))
			{
				var duplicatedSoldier = army.GetSoldier(rookie.RookiePassport.Id);
				var resultDuplicatedSoldier = CreateDuplicatedSoldier(duplicatedSoldier, rookie.Count);
				currentSoldiers.Remove(duplicatedSoldier);
				currentSoldiers.Add(resultDuplicatedSoldier);
			}
			else
			{
				var soldier = CreateRookie(rookie);
				currentSoldiers.Add(soldier);
			}
		}

		return currentSoldiers;
	}

	private IEnumerable<PlayerSoldier> GetSoldiers(PersonSoldierData[] soldiersData, bool isProfileChanged)
	{
		var soldiers = new List<PlayerSoldier>(soldiersData.Length);
		foreach (var data in soldiersData)
		{
			var soldier = isProfileChanged ? CreateSoldier(data) : GetSoldier(data);
			soldiers.Add(soldier);
		}

		return soldiers;
	}

	/// <summary>
	/// Updating the existing instance keeps the same object in the army; only ids not yet present
	/// get a new soldier.
	/// </summary>
	private PlayerSoldier GetSoldier(PersonSoldierData data)
	{
		if (army.HasSoldier(data.Passport.Id))
		{
			var soldier = army.GetSoldier(data.Passport.Id);
			soldier.Update(data);
			return soldier;
		}

		return CreateSoldier(data);
	}

	private PlayerSoldier CreateDuplicatedSoldier(PlayerSoldier duplicatedSoldier, int duplicatedRookiesCount)
	{
		return soldiersFactory.Create(duplicatedSoldier, duplicatedRookiesCount);
	}

	private PlayerSoldier CreateSoldier(PersonSoldierData soldierData)
	{
		return soldiersFactory.Create(soldierData);
	}

	private PlayerSoldier CreateRookie(RecruitmentResultData soldierRecruitmentData)
	{
		return soldiersFactory.Create(soldierRecruitmentData);
	}

	/// <summary>
	/// Only soldiers with an active PvP cooldown contribute a timer, so an army with none leaves
	/// the cache empty.
	/// </summary>
	private void UpdateRunnables(IEnumerable<PlayerSoldier> soldiers)
	{
		runnablesCache.Clear();
		foreach (var soldier in soldiers)
		{
			if (soldier.PvPCooldown.CooldownActive)
			{
				runnablesCache.Add(soldier.PvPCooldown.PvPCooldownTimer);
			}
		}
	}
}
