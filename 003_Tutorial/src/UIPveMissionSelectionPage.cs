/*
 * Page that switches between a campaign list and the mission list of one campaign. Setup stores
 * the progress, subscribes to campaign expiry and sets the title. It then creates a presenter,
 * which fills the campaign list through SetupView. Clicking a campaign lends its tile to the
 * mission list and raises CampaignSelected. Going back returns the tile and raises
 * ReturnedToCampaigns. Mission clicks are re-raised as MissionSelected for the presenter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using UnityEngine;

public sealed class UIPveMissionSelectionPage : UIPage
{
	private enum ViewState
	{
		CampaignsList,
		MissionsList
	}

	[SerializeField] private PveCampaignListView campaignListView;
	[SerializeField] private PveMissionListView missionListView;
	[SerializeField] private UILabel titleLabel;
	[SerializeField] private UISprite titleBackground;
	[SerializeField] private GameColorsSettings gameColorsSettings;

	/// <summary>
	/// Copy of the last campaign list, used to look up a clicked tile's campaign by id.
	/// </summary>
	private IList<Campaign> campaigns;
	/// <summary>
	/// Tile lent to the mission list while missions are shown; null in the campaign-list state.
	/// </summary>
	private PveCampaignTileView campaignTileView;
	private PveMissionSelectionPresenter presenter;
	private UIEventButton backButton;

	private PvEProgress pveProgress;
	private ViewState currentState;

	public event Action<CampaignSelectedEventArgs> CampaignSelected;
	public event Action ReturnedToCampaigns;
	public event Action<CampaignMission> MissionSelected;
	public event Action CampaignsUpdated;

	private void Awake()
	{
		campaignListView.CampaignViewClicked += CampaignListView_CampaignViewClicked;
		campaignListView.CampaignRewardClicked += CampaignListView_CampaignRewardClicked;
		missionListView.MissionSelected += MissionListView_MissionSelected;
	}

	private void OnDestroy()
	{
		// Presenter and progress exist only after Setup has run.
		if (presenter != null)
		{
			presenter.Reset();
		}

		if (pveProgress != null)
		{
			RemoveEventHandlers();
		}
	}

	public void Setup(PvEProgress pveProgress, CampaignType campaignsType)
	{
		this.pveProgress = pveProgress;

		// Removing before adding keeps repeated Setup calls from subscribing twice. Removing a
		// handler that is not subscribed does nothing.
		RemoveEventHandlers();
		AddEventHandlers();

		SetTitle(campaignsType);
		ShowCampaignsView();
		// Created last, because its constructor calls SetupView on this page and subscribes to
		// this page's events.
		presenter = CreatePresenter(pveProgress, campaignsType);
	}

	public void SetupView(IEnumerable<Campaign> campaigns)
	{
		this.campaigns = new List<Campaign>(campaigns);
		campaignListView.Initialize(campaigns);
	}

	public void ShowCampaignsList(bool animate)
	{
		ShowCampaignsView();

		if (animate)
		{
			Animate();
		}

		OnReturnedToCampaigns();
	}

	public void UpdatePage(IEnumerable<Campaign> campaigns)
	{
		this.campaigns = new List<Campaign>(campaigns);
		//In case when we have updated not current campaignType, we need to switch, because campaigns lists will be different
		var updatedType = this.campaigns[0].Type;
		SetTitle(updatedType);
		campaignListView.UpdateView(this.campaigns);
		missionListView.UpdateMissionsStatus();
	}

	public void Animate()
	{
		campaignListView.AnimateAll();
	}

	public void MissionsFinishAnimation()
	{
		missionListView.FinishAnimation();
	}

	public void CampaignsFinishAnimation()
	{
		campaignListView.FinishAnimation();
	}

	public override void ProcessBack()
	{
		// Back from the missions returns to the campaigns with animation. Back from the campaigns
		// moves the camera to the base overview.
		if (currentState == ViewState.MissionsList)
		{
			ShowCampaignsList(true);
		}
		else
		{
			var navigationOptions = new CameraNavigationOptionsSet(
				CameraNavigationParameterlessOption.InstantNavigation);
			Singleton<MilitaryBaseCameraManager>.Instance.Forward(
				MilitaryBaseCameraAnchorId.BaseOverview, 
				navigationOptions);
			MenuScreensController.MilitaryBase.ShowBaseOverview();
		}
	}

	private void AddEventHandlers()
	{
		pveProgress.CurrentCampaignExpired += PveProgress_CurrentCampaignExpired;
	}

	private void RemoveEventHandlers()
	{
		pveProgress.CurrentCampaignExpired -= PveProgress_CurrentCampaignExpired;
	}

	private PveMissionSelectionPresenter CreatePresenter(PvEProgress pveProgress, CampaignType campaignsType)
	{
		// Reset drops the old presenter's progress subscription before a replacement is built.
		if (presenter != null)
		{
			presenter.Reset();
		}

		return new PveMissionSelectionPresenter(pveProgress, campaignsType, this, PagesSlidingControl);
	}

	private void SetTitle(CampaignType campaignType)
	{
		titleBackground.color = GetTitleColor(campaignType);
		titleLabel.text = CampaignLocUtils.GetScenariosPageTitle(campaignType);
	}

	private Color GetTitleColor(CampaignType campaignType)
	{
		switch (campaignType)
		{
			case CampaignType.Event:
				return gameColorsSettings.ScenariosScreen.EventCampaignTitleBackground;
			case CampaignType.Story:
				return gameColorsSettings.ScenariosScreen.StoryCampaignTitleBackground;
			case CampaignType.Raid:
				return gameColorsSettings.ScenariosScreen.RaidCampaignTitleBackground;
			default:
				return gameColorsSettings.ScenariosScreen.StoryCampaignTitleBackground;
		}
	}

	private void ShowCampaignsView()
	{
		currentState = ViewState.CampaignsList;

		// Returns the borrowed tile to the campaign list before that list is shown again.
		if (campaignTileView != null)
		{
			campaignListView.CaptureCampaignTile(campaignTileView);
			campaignTileView = null;
		}

		campaignListView.gameObject.SetActive(true);
		missionListView.gameObject.SetActive(false);
	}

	private void ShowMissionsView()
	{
		currentState = ViewState.MissionsList;

		campaignListView.gameObject.SetActive(false);
		missionListView.gameObject.SetActive(true);
	}

	private void ShowMissions(Campaign summary, PveCampaignTileView view)
	{
		campaignTileView = view;
		// The tile leaves the campaign list under the mission list's transform before that list is
		// initialized and takes the tile.
		campaignListView.ReleaseCampaignTile(view, missionListView.transform);

		ShowMissionsView();

		missionListView.Initialize(summary);
		missionListView.CaptureCampaignTile(view);
	}

	private void OnCampaignSelected(CampaignSelectedEventArgs eventArgs)
	{
		var handler = CampaignSelected;
		if (handler != null)
		{
			handler(eventArgs);
		}
	}

	private void OnReturnedToCampaigns()
	{
		var handler = ReturnedToCampaigns;
		if (handler != null)
		{
			handler();
		}
	}

	private void OnMissionSelected(CampaignMission mission)
	{
		var handler = MissionSelected;
		if (handler != null)
		{
			handler(mission);
		}
	}

	//–––––- EVENT HANDLERS –––––//

	private void CampaignListView_CampaignViewClicked(PveCampaignTileView view)
	{
		// First throws if no stored campaign has this id, so the stored list must match the tiles
		// shown.
		var summary = campaigns.First(c => c.Id == view.CampaignId);

		ShowMissions(summary, view);
		var eventArgs = new CampaignSelectedEventArgs(this, view.CampaignId);
		OnCampaignSelected(eventArgs);
	}

	private void CampaignListView_CampaignRewardClicked(Campaign campaign)
	{
		// Uses the mission list's selected difficulty only while that list is active, otherwise
		// Easy.
		Difficulty difficulty = missionListView.gameObject.activeSelf ? missionListView.SelectedDifficulty : Difficulty.Easy;
		PopupManager.ShowPveRewardPopup(campaign, difficulty);
	}

	private void MissionListView_MissionSelected(CampaignMission mission)
	{
		OnMissionSelected(mission);
	}

	private void PveProgress_CurrentCampaignExpired()
	{
		// Expiry returns to the campaign list without animation. It also raises
		// ReturnedToCampaigns, which leads the presenter to clear the selected mission.
		ShowCampaignsList(false);
	}
}
