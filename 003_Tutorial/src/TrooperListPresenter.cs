/*
 * Builds the data for the trooper list screen. It makes one presentation entry per owned soldier,
 * with status flags and two sort positions, plus a sorted list of the soldier signatures the
 * player does not own. Enable first resets each soldier's synergy skills against an empty squad
 * and then hands both lists to the view; Disable clears the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Utils;

public sealed class TrooperListPresenter
{
	/// <summary>
	/// Only the first three values of SoldierSpecialization are combined with each class and rarity
	/// when listing possible signatures.
	/// </summary>
	private const int PLAYER_TROOPER_SPECS = 3;

	private readonly TrooperListView view;
	private readonly IArmy army;
	private readonly Mission currentMission;
	private readonly EquipmentWorkshop workshop;

	public TrooperListPresenter(TrooperListView view, IArmy army, Mission currentMission, EquipmentWorkshop workshop)
	{
		this.view = view;
		this.army = army;
		this.currentMission = currentMission;
		this.workshop = workshop;
	}

	public void Enable()
	{
        ResetFightingSquad();
	    view.Setup(GetTrooperPresentationDatas(), GetUnavailableSignatures());
	}

    public void Disable()
    {
        view.Clear();
    }

    private void ResetFightingSquad()
    {
        var playerSoldiers = army.GetSoldiers();

        foreach (var soldier in playerSoldiers)
        {
            // Each soldier's synergy skill state is recomputed against an empty squad before any
            // data is built.
            soldier.UpdateSynergySkillsState(new EmptyFightingSquad());
        }
    }

	private IList<SoldierSignature> GetUnavailableSignatures()
	{
		var soldierSignatures = new List<SoldierSignature>();
		Comparison<SoldierSignature> comparer = (s1, s2) =>
			s1.Rarity == s2.Rarity
				? s1.Class.CompareTo(s2.Class)
				: s1.Rarity.CompareTo(s2.Rarity);

		foreach (SoldierClass soldierClass in Enum.GetValues(typeof (SoldierClass)))
		{
			foreach (Rarity soldierRarity in Enum.GetValues(typeof (Rarity)))
			{
				for (int i = 0; i < PLAYER_TROOPER_SPECS; i++)
				{
					var soldierSpecialization = (SoldierSpecialization) Enum.GetValues(typeof (SoldierSpecialization)).GetValue(i);
					soldierSignatures.Add(new SoldierSignature(soldierRarity, soldierClass, soldierSpecialization));
				}
			}
		}

		// Remove deletes only the first equal signature. Since each combination is added once,
		// that single removal is enough even when two soldiers share a signature.
		foreach (var soldier in army.GetSoldiers())
		{
			soldierSignatures.Remove(soldier.Passport.Signature);
		}

		return soldierSignatures
			.OrderBy(comparer)
			.ToList();
	}

	private IList<TrooperPresentationData> GetTrooperPresentationDatas()
	{
		Comparison<PlayerSoldier> comparisonByRating =
			(s1, s2) =>
				s1.Rating == s2.Rating
					? s2.Passport.Rarity.CompareTo(s1.Passport.Rarity)
					: s2.Rating.CompareTo(s1.Rating);

		// Highest rarity first, with ties broken by higher rating. For ratings 50 and 70 with
		// rarities 2 and 1, the rating order gives 70 then 50, while the rarity order gives 50
		// then 70.
		Comparison<PlayerSoldier> comparisonByRarity =
			(s1, s2) =>
				s1.Passport.Rarity == s2.Passport.Rarity
					? s2.Rating.CompareTo(s1.Rating)
					: s2.Passport.Rarity.CompareTo(s1.Passport.Rarity);

		var presentationDatas = new List<TrooperPresentationData>();

		var sortedSoldiersByRating = army.GetSoldiers().OrderBy(comparisonByRating).ToList();
		var sortedSoldiersByRarity = army.GetSoldiers().OrderBy(comparisonByRarity).ToList();

		for (var i = 0; i < sortedSoldiersByRating.Count; i++)
		{
			var playerSoldier = sortedSoldiersByRating[i];

			var item = new TrooperPresentationData
			{
				Soldier = playerSoldier,
				HasUpgradableEquipment = IsSoldierHasUpgradableEquipment(playerSoldier),
				IsOnMission = IsSoldierOnMission(playerSoldier),
				RankUpStatus = GetSoldierRankUpStatus(playerSoldier),
				NextRank = playerSoldier.Progress.Rank.Next(),
				PositionByRating = i
			};

			presentationDatas.Add(item);
		}

		foreach (var theItem in presentationDatas)
		{
			// Stores each soldier's index in the rarity order, so the view can switch the sort
			// without the data being rebuilt.
			theItem.PositionByRarity = sortedSoldiersByRarity.IndexOf(theItem.Soldier);
		}

		return presentationDatas;
	}

	private UICollectedTrooperListCard.RankUpStatus GetSoldierRankUpStatus(PlayerSoldier soldier)
	{
		var progress = soldier.Progress;
		// Rank-up is offered only below the max rank and once the level has reached the cap for
		// the current rank; medals decide which available status is shown.
		if (!progress.IsMaxRank && progress.Level == progress.MaxLevelForRank)
		{
			return progress.RankProgress.HasRequiredMedals()
				? UICollectedTrooperListCard.RankUpStatus.AvailableWithMedals
				: UICollectedTrooperListCard.RankUpStatus.AvailableWithoutMedals;
		}

		return UICollectedTrooperListCard.RankUpStatus.Unavailable;
	}

	private bool IsSoldierOnMission(PlayerSoldier soldier)
	{
		if (currentMission.IsMissionStarted)
		{
			var fightingSquad = currentMission.MissionSquadPreparationController
				.MissionSquad.MissionFightingSquad;

			return fightingSquad.Exists(s => s.Id == soldier.Passport.Id);
		}

		return false;
	}

	private bool IsSoldierHasUpgradableEquipment(PlayerSoldier soldier)
	{
		// A slot counts when it holds equipment below max level and the workshop has at least as
		// many matching level-zero items as the upgrade needs. For example, UpgradeItemsCount 3
		// with 3 salvaged items qualifies, but with 2 it does not.
		return soldier.Equipment.Slots.Any(slot => slot.HasEquipment &&
			!slot.Equipment.HasMaxLevel &&
			!(slot.Equipment.UpgradeItemsCount > GetSalvagedItemsCount(slot.Equipment)));
	}

	private int GetSalvagedItemsCount(EquipmentItem equipmentItem)
	{
		Predicate<EquipmentItem> match =
			item =>
				item.Name == equipmentItem.Name &&
				item.Rarity == equipmentItem.Rarity &&
				item.Level == 0;

		return workshop.GetCount(match);
	}
}
