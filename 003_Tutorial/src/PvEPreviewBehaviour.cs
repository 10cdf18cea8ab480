/*
 * Preview behaviour for campaign missions: it reads the selected mission from the player's PvE
 * progress and treats the preview as the last screen before battle. Next shows the progress HUD
 * and asks progress to start the mission. The MissionStarted event then hides the HUD and changes
 * the game location to the mission's scene. Instant completion also goes through progress, and its
 * success event deducts the energy cost and plays the mission reward popup, followed by the
 * campaign reward popup when there is one. A missing selected mission or a campaign-expired event
 * brings up the expired popup.
 */
using Dranera.Unity;

public sealed class PvEPreviewBehaviour : FightingSquadPreviewBehaviour
{
	private readonly PvEProgress pveProgress;
	private readonly Game game;
	private readonly Player player;

	public PvEPreviewBehaviour(Player player, MilitaryBaseCameraManager cameraManager, Game game) : base(cameraManager)
	{
		this.pveProgress = player.PvEProgress;
		this.game = game;
		this.player = player;
	}

	public override bool IsPreviewLastScreenBeforeBattle
	{
		get { return true; }
	}

	public override bool IsInstantCompleteAvailable
	{
		get { return pveProgress.IsInstantCompleteAvailable; }
	}

	public override int InstantCompleteRequiredEnergy
	{
		get { return pveProgress.GetEnergyRequiredCurrentMissionCompletion(); }
	}

	public override void ShowNextScreen()
	{
		PersistentGenericSingleton<ProgressHUD>.Instance.Show();
		pveProgress.StartMission();
	}

	public override void InstantComplete()
	{
		// Does nothing when instant completion is unavailable; energy is only deducted later, in
		// the success handler.
		if (IsInstantCompleteAvailable)
		{
			pveProgress.CompleteMissionInstantly();
		}
	}

	public override void ShowEditingScreen()
	{
		MenuScreensController.MilitaryBase.ShowPvEFightingSquadEditing(pveProgress.FightingSquad, false);
	}

	public override bool TryGetRecomendedRating(out int recomendedRating)
	{
		// When no mission is selected, the method returns false with a rating of zero.
		recomendedRating = 0;

		if (pveProgress.SelectedMissionKey != null)
		{
			recomendedRating = GetPvEConfiguration().GetRecommendedTrooperRating(pveProgress.SelectedMissionKey);

			return true;
		}

		return false;
	}

	protected override void AddEventHandlers()
	{
		pveProgress.MissionStarted += PvEProgress_MissionStarted;
		pveProgress.CurrentCampaignExpired += PveProgress_CurrentCampaignExpired;
		pveProgress.InstantCompleteSucceeded += PveProgress_InstantCompleteSucceeded;
	}

	protected override void CheckExpiration()
	{
		// Having no selected mission is treated as expiry.
		if (pveProgress.SelectedMissionKey == null)
		{
			ShowExpiredPopup();
		}
	}

	protected override string GetExpiredPopupMessage()
	{
		return Loc.GetTranslation("Mission", "MissionExpiredMessage");
	}

	protected override string GetExpiredPopupTitle()
	{
		return Loc.GetTranslation("Mission", "MissionExpiredTitle");
	}

	protected override void RemoveEventHandlers()
	{
		pveProgress.MissionStarted -= PvEProgress_MissionStarted;
		pveProgress.CurrentCampaignExpired -= PveProgress_CurrentCampaignExpired;
		pveProgress.InstantCompleteSucceeded -= PveProgress_InstantCompleteSucceeded;
	}

	private void PvEProgress_MissionStarted()
	{
		PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
		LoadMission();
	}

	private void PveProgress_CurrentCampaignExpired()
	{
		ShowExpiredPopup();
	}

	private void PveProgress_InstantCompleteSucceeded(MissionRewardsContainer rewardsContainer)
	{
		var configurationProvider = new GameConfigProvider();
		// Energy is charged only after progress reports success, using the cost progress reports
		// for the current mission.
		player.Energy.RemoveEnergy(pveProgress.GetEnergyRequiredCurrentMissionCompletion());

		// The campaign sequence runs after the mission one and is Empty when there are no campaign
		// rewards.
		ExecutingAction.ExecuteSequence(GetMissionRewardPopupSequence(rewardsContainer), GetCampaignRewardPopupSequence(rewardsContainer));
	}

	private ExecutingAction GetMissionRewardPopupSequence(MissionRewardsContainer rewardsContainer)
	{
		// The popup's close callback satisfies this condition, which releases the wait below.
		ExecutingActionFinishCondition finishCondition = new ExecutingActionFinishCondition();
		ExecutingAction showRewardPopupAction = new FunctionalityAction(() =>
		{
			PopupManager.ShowMissionReward(rewardsContainer.MissionProgressReward, () => finishCondition.GainSatisfaction());
		});

		// Order: HUD input is enabled, the popup is shown, then the sequence waits until the
		// popup's close callback fires.
		ExecutingAction[] sequenceActions = new ExecutingAction[]
	{
		new FunctionalityAction(PersistentGenericSingleton<ProgressHUD>.Instance.EnableInput),
		showRewardPopupAction,
		new WaitConditionAction(finishCondition)
	};

		ExecutingAction missionRewardSequence = ExecutingAction.CreateSequence(sequenceActions);
		return missionRewardSequence;
	}

	private ExecutingAction GetCampaignRewardPopupSequence(MissionRewardsContainer rewardsContainer)
	{
		if (rewardsContainer.HasCampaignProgressRewards)
		{
			ExecutingActionFinishCondition finishCondition = new ExecutingActionFinishCondition();
			ExecutingAction showRewardPopupAction = new FunctionalityAction(() =>
			{
				PopupManager.ShowCampaignReward(rewardsContainer.CampaignProgressReward, () => finishCondition.GainSatisfaction());
			});

			ExecutingAction[] sequenceActions = new ExecutingAction[]
		{
			new FunctionalityAction(PersistentGenericSingleton<ProgressHUD>.Instance.EnableInput),
			showRewardPopupAction,
			new WaitConditionAction(finishCondition)
		};

			ExecutingAction campaignRewardSequence = ExecutingAction.CreateSequence(sequenceActions);
			return campaignRewardSequence;
		}

		return ExecutingAction.Empty;
	}

	private void ReturnBack()
	{
		Singleton<TopPanelPresenter>.Instance.SetEnableInput(true);
		Singleton<TopPanelPresenter>.Instance.Show(true);
		MenuScreensController.Back();
	}

	private void LoadMission()
	{
		var missionBattleLocation = new MissionBattleLocation(game, game.Player.PvEProgress.CurrentMission);

		// The scene name is derived from the current mission's location name.
		game.ChangeLocation(missionBattleLocation, MissionLocationUtils.ToSceneName(game.Player.PvEProgress.CurrentMission.MissionLocationName));
	}

	private PvEConfiguration GetPvEConfiguration()
	{
		// A new provider is built on each call.
		var configurationProvider = new GameConfigProvider();
		return configurationProvider.PvEConfiguration;
	}
}
