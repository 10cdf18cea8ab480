/*
 * Drives one PvE mission-selection page. The constructor subscribes to the page's campaign, return
 * and mission events. Setup then fills the page with the campaigns of the given type and opens the
 * matching sliding page. A campaign click hides the other sliding pages and selects that campaign
 * with an empty mission key. Going back shows all pages again and clears the selection. A mission
 * click runs availability, trooper-rarity and already-started checks before the mission is
 * selected and the squad screen opens. Progress updates refill the page until Reset removes that
 * progress subscription; the page subscriptions stay.
 */
using System;
using System.Linq;
using Dranera.Troopers.Common;

public sealed class PveMissionSelectionPresenter
{
	private readonly PvEProgress pveProgress;
	private readonly UIPveMissionSelectionPage page;
	private readonly UISlidingPagesControl pagesSlidingControl;
	private readonly CampaignType campaignType;
	/// <summary>
	/// Page from the last accepted campaign selection. It stays null until the first one, so the
	/// mission handler checks it before finishing animations.
	/// </summary>
	private UIPveMissionSelectionPage currentActivePage;

	public PveMissionSelectionPresenter(PvEProgress pveProgress, CampaignType campaignType, UIPveMissionSelectionPage page, UISlidingPagesControl pagesSlidingControl)
	{
		this.pveProgress = pveProgress;
		this.page = page;
		this.pagesSlidingControl = pagesSlidingControl;
		this.campaignType = campaignType;

		page.CampaignSelected += Item_CampaignSelected;
		page.ReturnedToCampaigns += Item_ReturnedToCampaigns;
		page.MissionSelected += Item_MissionSelected;

		Setup();
	}

	public void Reset()
	{
		RemoveEventHandlers();
	}

	private void Setup()
	{
		AddEventHandlers();
		// Fills the page from the progress list that matches the campaign type fixed at
		// construction.
		InitializeCampaignPage(GetCampaigns(campaignType));
		pagesSlidingControl.Enable();
		// Jumps without animation to the index from GetActivePageIndex: 3 for a running raid
		// mission, 1 for a running event mission, otherwise 0.
		pagesSlidingControl.SelectPage(GetActivePageIndex(), false);
	}
	
	/// <summary>
	/// An unknown type yields an empty array instead of null, so the page can still enumerate it.
	/// </summary>
	private System.Collections.Generic.IEnumerable<Campaign> GetCampaigns(CampaignType type)
	{
		switch (type)
		{
			case CampaignType.Story:
				return pveProgress.StoryCampaigns;
			case CampaignType.Event:
				return pveProgress.EventCampaigns;
			case CampaignType.Raid:
				return pveProgress.RaidCampaigns;
			default:
				return new Campaign[] { };
		}
	}

	private void AddEventHandlers()
	{
		pveProgress.Updated += PveProgress_Updated;
	}

	private void RemoveEventHandlers()
	{
		pveProgress.Updated -= PveProgress_Updated;
	}

	private void HideAllPagesExcept(UIPveMissionSelectionPage page)
	{
		pagesSlidingControl.HideAllPagesExcept(page);
		// Sliding stays disabled while one campaign is open; ShowAllPages enables it again when
		// the player returns to the campaigns.
		pagesSlidingControl.Disable();
	}

	private void InitializeCampaignPage(System.Collections.Generic.IEnumerable<Campaign> campaigns)
	{
		page.SetupView(campaigns);
		page.SetPageEnabled(true);
	}

	private void UpdatePages()
	{
		// Re-reads the campaign list on every progress update, so the page always shows current
		// progress for this presenter's type.
		page.UpdatePage(GetCampaigns(campaignType));
		page.SetPageEnabled(true);
	}

	private void SelectMission(CampaignMissionKey missionKey)
	{
		// Progress records the selection first. The camera then moves instantly to the squad
		// preview, and the squad screen opens.
		pveProgress.SelectMission(missionKey);
		NavigateToFightingSquad();
		ShowPveMissionBriefing(missionKey);
	}

	private void NavigateToFightingSquad()
	{
		var navigationOptions = new CameraNavigationOptionsSet(CameraNavigationParameterlessOption.InstantNavigation);
		Singleton<MilitaryBaseCameraManager>.Instance.Forward(MilitaryBaseCameraAnchorId.FightingSquadPreview, navigationOptions);
	}

	private void ShowPveMissionBriefing(CampaignMissionKey missionKey)
	{
		// Squad capacity remembered in player prefs, 1 when unset. A larger current capacity (for
		// example 3 against a stored 2) opens squad editing so the new slots can be filled. Raid
		// missions open editing whatever the capacity.
		var lastCapacity = AuthorizedPlayerPrefs.GetInt("FightingSquadLastCapacity", 1);
		var fightingSquad = GameContext.Game.Player.PvEProgress.FightingSquad;

		var gameConfigProvider = new GameConfigProvider();
		var isRaidMission = gameConfigProvider.PvEConfiguration.IsRaidCampaign(missionKey.CampaignId);

		if (fightingSquad.Capacity > lastCapacity || isRaidMission)
		{
			MenuScreensController.MilitaryBase.ShowPvEFightingSquadEditing(
				fightingSquad, 
				isRaidMission);
		}
		else
		{
			MenuScreensController.MilitaryBase.ShowPvEBattleSquadPreview(fightingSquad);
		}
	}

	private void ShowAllPages()
	{
		pagesSlidingControl.ShowAllPages();
		pagesSlidingControl.Enable();
	}

	private int GetActivePageIndex()
	{
		var pveConfiguration = new GameConfigProvider().PvEConfiguration;

		// Only a started mission moves the start page off 0. Raid is tested before event, so a
		// campaign reported as both gives 3.
		if (pveProgress.CurrentMission.IsMissionStarted)
		{
			if (pveConfiguration.IsRaidCampaign(pveProgress.CurrentMission.MissionKey.CampaignId))
			{
				return 3;
			}

			if (pveConfiguration.IsEventCampaign(pveProgress.CurrentMission.MissionKey.CampaignId))
			{
				return 1;
			}
		}

		return 0;
	}

	private void ShowMissionSwitchConfirmation(CampaignMissionKey missionKey)
	{
		var title = Loc.GetTranslation("ScenariosScreen", "AnotherMissionPopupTitle");
		var text = Loc.GetTranslation("ScenariosScreen", "AnotherMissionPopupText");

		// Only a Yes answer switches missions; any other result leaves the running mission in
		// place.
		Action<DialogResult> onConfirmAction = result =>
		{
			if (result == DialogResult.Yes)
			{
				SelectMission(missionKey);
			}
		};

		PopupManager.ShowActionConfirmationDialog(title, text, onConfirmAction);
	}

	private void ShowMissionLockedHint()
	{
		var locMessage = HintLocUtils.GetMissionLockedHint();
		Singleton<UIHintController>.Instance.ShowHint(locMessage, Constants.Colors.WHITE);
	}

	private void ShowLockedDifficultyHint()
	{
		var hint = HintLocUtils.GetLockedDifficultyHint();
		Singleton<UIHintController>.Instance.ShowHint(hint, Constants.Colors.WHITE);
	}

	private void ShowHaveNoAllowedTroopersPopup()
	{
		var title = Loc.GetFormatedTranslation("ScenariosScreen", "RaidHaveNoAllowedTroopersPopupTitle");
		var message = Loc.GetFormatedTranslation("ScenariosScreen", "RaidHaveNoAllowedTroopersPopupText");

		// Null action: the dialog only informs and does nothing on close.
		PopupManager.ShowActionConfirmationDialog(title, message, (Action)null);
	}

	/// <summary>
	/// Returns true as soon as one rarity present in the army is allowed for this campaign and
	/// difficulty. Grouping tests each distinct rarity once. An empty army returns false.
	/// </summary>
	private bool IsPlayerHaveAllowedTroopers(CampaignMissionKey key)
	{
		var pveConfiguration = new GameConfigProvider().PvEConfiguration;

		var allowedRarities = pveConfiguration.GetAllowedTrooperRarities(key.CampaignId, key.Difficulty);

		var soldierGroups = GameContext
			.Game
			.Player
			.Army
			.GetSoldiers()
			.GroupBy(soldier => soldier.Passport.Rarity);

		foreach (var soldierGroup in soldierGroups)
		{
			if (allowedRarities.Any(rarity => rarity == soldierGroup.Key))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Finishes any mission-list animation on the last selected page first. An available mission
	/// with allowed troopers either asks before switching (when another mission is running) or is
	/// selected directly. An unavailable mission shows the difficulty hint if progress reports it
	/// disabled, otherwise the locked hint.
	/// </summary>
	private void Item_MissionSelected(CampaignMission mission)
	{
		if (currentActivePage != null)
		{
			currentActivePage.MissionsFinishAnimation();
		}

		if (mission.IsAvailable)
		{
			if (IsPlayerHaveAllowedTroopers(mission.MissionKey))
			{
				if (pveProgress.IsAnotherMissionStarted(mission.MissionKey))
				{
					ShowMissionSwitchConfirmation(mission.MissionKey);
				}
				else
				{
					SelectMission(mission.MissionKey);
				}
			}
			else
			{
				ShowHaveNoAllowedTroopersPopup();
			}
		}
		else if (pveProgress.IsMissionDisabled(mission.MissionKey))
		{
			ShowLockedDifficultyHint();
		}
		else
		{
			ShowMissionLockedHint();
		}
	}

	private void Item_ReturnedToCampaigns()
	{
		ShowAllPages();
		// Null clears the mission selection made when the campaign was opened.
		pveProgress.SelectMission(null); 
	}

	private void Item_CampaignSelected(CampaignSelectedEventArgs args)
	{
		// Clicks during a slide are dropped, leaving currentActivePage and the selection
		// unchanged.
		if (pagesSlidingControl.IsSliding)
		{
			return;
		}

		currentActivePage = args.Page;
		HideAllPagesExcept(args.Page);
		// Selects the campaign itself through a key with an empty mission id at Easy difficulty.
		pveProgress.SelectMission(new CampaignMissionKey(args.CampaignId, string.Empty, Difficulty.Easy));
	}
	
	private void PveProgress_Updated()
	{
		UpdatePages();
	}
}
