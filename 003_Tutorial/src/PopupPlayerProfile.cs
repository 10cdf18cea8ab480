/*
 * Fills a player profile popup from PlayerProfile data: avatar, name, level, army rating, soldier
 * and mission counts against fixed maximums, and best arena rank. Experience is shown only when
 * isMe is true. The best-soldier cards are all hidden first, then one is enabled for each entry.
 */
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using UnityEngine;

public class PopupPlayerProfile : Popup
{
	/// <summary>
	/// Shared by the count labels and the experience label, for example "45/90".
	/// </summary>
	private const string STRING_TEMPLATE = "{0}/{1}"; 
	private const int TROOPERS_MAX_COUNT = 90;
	private const int MISSIONS_MAX_COUNT = 162;

	[SerializeField]
	private UITrooperCard playerAvatar;
	[SerializeField]
	private UILabel playerName;
	[SerializeField]
	private UILabel playerLevel;
	[SerializeField]
	private GameObject playerExperienceRoot;
	[SerializeField]
	private UILabel playerExperience;
	[SerializeField]
	private UILabel armyRating;
	[SerializeField]
	private UILabel troopersCount;
	[SerializeField]
	private UILabel pveBattlesWon;
	[SerializeField]
	private UILabel pvpBestRank;

	[SerializeField]
	private UITrooperCardWithRating[] bestSoldiers;

	public void Setup(PlayerProfile playerProfile, bool isMe)
	{
		this.playerAvatar.Show(SoldierSignature.Parse(playerProfile.Avatar), false);
		this.playerName.text = playerProfile.Name;
		// The displayed level is the stored level plus one; for example, a stored 0 shows as level
		// 1.
		this.playerLevel.text = PlayerLocUtils.GetLocalizedLevel(playerProfile.Level + 1);
		this.armyRating.text = NumberFormatUtils.GetFormatedLongInteger(playerProfile.ArmyRating);
		this.troopersCount.text = string.Format(STRING_TEMPLATE, playerProfile.SoldiersCount, TROOPERS_MAX_COUNT);
		// Counts fully discovered story missions against 162; for example, 30 gives "30/162".
		this.pveBattlesWon.text = string.Format(STRING_TEMPLATE, playerProfile.FullyDiscoveredStoryMissions, MISSIONS_MAX_COUNT);
		this.pvpBestRank.text = playerProfile.BestArenaRank;

		this.SetupExperience(playerProfile, isMe);
		this.SetupBestSoldiers(playerProfile);
	}

	private void SetupBestSoldiers(PlayerProfile playerProfileData)
	{
		foreach (UITrooperCardWithRating item in bestSoldiers)
		{
			item.gameObject.SetActive(false);
		}

		// Entry i fills card i, so BestSoldiers must have no more entries than the bestSoldiers
		// array has cards; any extra cards stay hidden.
		for (int i = 0; i < playerProfileData.BestSoldiers.Count(); i++)
		{
			UITrooperCardWithRating rootItem = bestSoldiers[i];
			KeyValuePair<SoldierSignature, int> item = playerProfileData.BestSoldiers.ElementAt(i);

			rootItem.gameObject.SetActive(true);
			rootItem.Initialize(item.Key, item.Value);
		}
	}

	private void SetupExperience(PlayerProfile playerProfileData, bool isMe)
	{
		if (isMe)
		{
			this.playerExperienceRoot.SetActive(true);

			// At max level only the current experience is shown, for example "1200"; otherwise
			// current over level maximum, for example "350/1000".
			string experienceLabel = playerProfileData.IsMaxLevel ? playerProfileData.ExperienceInLevel.ToString() : string.Format(STRING_TEMPLATE, playerProfileData.ExperienceInLevel, playerProfileData.MaxExperienceInLevel);

			this.playerExperience.text = experienceLabel;
		}
		else
		{
			this.playerExperienceRoot.SetActive(false);
		}
	}
}
