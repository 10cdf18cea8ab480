/*
 * Shows up to two reward cards, one for completion and one for full discovery, through a chain of
 * animations. Setup must run before Show: it resets the layout, picks the caption, and collects
 * the cards whose rewards are not empty. Show plays the initial animation, then the caption move,
 * then the first card at the centre, then, with two cards, the explore animation and the second
 * card. Every step unsubscribes itself and stops if isAnimationFinishForced is set, which the
 * finish button sets before jumping straight to the final layout. The close button plays a collect
 * effect for the total reward and raises WantToClose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using UnityEngine;

public sealed class MissionCampaignRewardView : MonoBehaviour
{
	/// <summary>
	/// Duration handed to the collect visualization when the popup closes.
	/// </summary>
	private const float FX_NORM_DURATION = 0.5f;

	[SerializeField]
	private RewardView completeView;
	[SerializeField]
	private RewardView exploreView;
	[SerializeField]
	private UILabel captionLabel;
	[SerializeField]
	private Transform captionRootObject;
	[SerializeField]
	private UIEffectsPlayback initialAnimation;
	[SerializeField]
	private UIEffectsPlayback captionMoveAnimation;
	[SerializeField]
	private UIEffectsPlayback exploreAimation;
	[SerializeField]
	private Transform centerPivot;
	[SerializeField]
	private Transform exploredPivot;
	[SerializeField]
	private Transform captionLowPivot;
	[SerializeField]
	private Transform captionHighPivot;
	[SerializeField]
	private UIMoveToTargetFx captionMoveFx;
	[SerializeField]
	private UIEventButton finishRewardShowButton;
	[SerializeField]
	private UIEventButton closeButton;

	/// <summary>
	/// Cards with a non-empty reward, in the order SetupRewardViews adds them; index 0 is placed at
	/// centerPivot and index 1 at exploredPivot.
	/// </summary>
	private List<RewardView> rewardViewsToShow = new List<RewardView>();
	/// <summary>
	/// Set by the finish button and reset in Setup; each chain handler checks it so a skipped
	/// sequence does not keep advancing.
	/// </summary>
	private bool isAnimationFinishForced;
	/// <summary>
	/// Cards are parked at local y 50000, far from the visible layout, instead of being
	/// deactivated.
	/// </summary>
	private Vector3 farPivotPosition = new Vector3(default(float), 50000f, default(float));
	/// <summary>
	/// Sum of every entry's mission reward, used only for the collect effect on close.
	/// </summary>
	private PlayerReward rewardsSummary;

	public event Action WantToClose;

	public enum ViewRewardType
	{
		MissionReward,
		CampaignReward
	}

	public enum ViewStatus
	{
		Complete,
		Explored
	}

	public ViewStatus Status { get; private set; }

	private void Awake()
	{
		this.finishRewardShowButton.Click += FinishRewardShowButton_Click;
		this.closeButton.Click += CloseButton_Click;
	}

	public void Setup(IList<MissionProgressReward> rewards, ViewRewardType viewRewardType)
	{
		this.rewardsSummary = this.GetTotalReward(rewards);
		this.isAnimationFinishForced = false;

		// Must come before SetupRewardViews, which appends to rewardViewsToShow; clearing
		// afterwards would drop the new cards.
		this.CleanUpView();

		this.Status = this.GetStatus(rewards);

		this.SetCaption(rewards, viewRewardType, this.Status);

		this.SetupRewardViews(rewards, viewRewardType);

		// The finish button stays available until the chain or a skip reaches the end, which swaps
		// it for the close button.
		this.finishRewardShowButton.gameObject.SetActive(true);
		this.closeButton.gameObject.SetActive(false);
	}

	public void Show()
	{
		// The handler is added on every Show and removes itself when playback ends.
		this.initialAnimation.PlaybackFinished += InitialAnimation_PlaybackFinished;
		this.initialAnimation.Play();
	}

	public void Hide()
	{
		CleanUpView();
	}

	private void SetupRewardViews(IList<MissionProgressReward> rewards, ViewRewardType viewRewardType)
	{
		// OrderBy uses the underlying value of MissionStatus; entries with statuses other than
		// Completed and FullyDiscovered get no card and no analytics event.
		IOrderedEnumerable<MissionProgressReward> sortedRewards = rewards.OrderBy(item => item.Status);

		foreach (MissionProgressReward rewardItem in sortedRewards)
		{
			PlayerReward reward = rewardItem.ApplicableReward.GetMissionReward();

			switch (rewardItem.Status)
			{
				case MissionStatus.Completed:
					this.SetupRewardViewItem(reward, this.completeView);
					// The analytics event is logged for every matching entry, whether or not its
					// card is shown.
					this.LogAnalyticEvents(viewRewardType, AnalyticLogger.RewardType.Completion);
					break;

				case MissionStatus.FullyDiscovered:
					this.SetupRewardViewItem(reward, this.exploreView);
					this.LogAnalyticEvents(viewRewardType, AnalyticLogger.RewardType.Exploration);
					break;
			}
		}
	}

	private void LogAnalyticEvents(ViewRewardType viewRewardType, AnalyticLogger.RewardType rewardType)
	{
		switch(viewRewardType)
		{
		case ViewRewardType.MissionReward:
				AnalyticLogger.LogPvEMissionReward(rewardType);
				break;

		case ViewRewardType.CampaignReward:
				AnalyticLogger.LogPvECampaignReward(rewardType);
				break;
		}
	}

	private void InitialAnimation_PlaybackFinished()
	{
		// Unsubscribing first keeps a later Show from calling this handler twice.
		this.initialAnimation.PlaybackFinished -= this.InitialAnimation_PlaybackFinished;
		if (this.isAnimationFinishForced)
		{
			return;
		}

		// With no card to show the chain ends here, and only the finish button leads to the close
		// button.
		if (this.rewardViewsToShow.Count > 0)
		{
			this.captionMoveAnimation.PlaybackFinished += this.CaptionMoveAnimation_PlaybackFinished;
			this.captionMoveAnimation.Play();
		}
	}

	private void CaptionMoveAnimation_PlaybackFinished()
	{
		this.captionMoveAnimation.PlaybackFinished -= this.CaptionMoveAnimation_PlaybackFinished;
		if (this.isAnimationFinishForced)
		{
			return;
		}

		this.StartFirstSequence();
	}

	private void StartFirstSequence()
	{
		if (this.isAnimationFinishForced)
		{
			return;
		}

		// Index 0 exists because the caption move is started only when the list is non-empty.
		RewardView viewToShow = this.rewardViewsToShow[0];

		viewToShow.transform.localPosition = this.centerPivot.localPosition;
		viewToShow.Shown += this.ViewToShowFirst_Shown;
		viewToShow.Show(true, 0f, false);
	}

	private void ViewToShowFirst_Shown(object sender, EventArgs args)
	{
		((RewardView) sender).Shown -= this.ViewToShowFirst_Shown;
		if (this.isAnimationFinishForced)
		{
			return;
		}

		// Two cards lead to the explore animation and the second card; a single card ends the
		// sequence at once.
		if (this.rewardViewsToShow.Count == 2)
		{
			this.exploreAimation.PlaybackFinished += this.ExploreAimation_PlaybackFinished;
			this.exploreAimation.Play();
		}
		else
		{
			this.closeButton.gameObject.SetActive(true);
			this.finishRewardShowButton.gameObject.SetActive(false);
		}
	}

	private void ExploreAimation_PlaybackFinished()
	{
		this.exploreAimation.PlaybackFinished -= this.ExploreAimation_PlaybackFinished;
		if (this.isAnimationFinishForced)
		{
			return;
		}

		// Guards index 1 in case the list changed while the explore animation was playing.
		if (this.rewardViewsToShow.Count > 1)
		{
			RewardView viewToShow = this.rewardViewsToShow[1];

			viewToShow.transform.localPosition = this.exploredPivot.transform.localPosition;
			viewToShow.Shown += this.ViewToShowSecond_Shown;
			viewToShow.Show(true, 0f, false);
		}
	}

	private void ViewToShowSecond_Shown(object sender, EventArgs e)
	{
		((RewardView) sender).Shown -= this.ViewToShowSecond_Shown;

		// No forced check is needed here: a skip leaves the buttons in this same state.
		this.closeButton.gameObject.SetActive(true);
		this.finishRewardShowButton.gameObject.SetActive(false);
	}

	private ViewStatus GetStatus(IList<MissionProgressReward> rewards)
	{
		// Example: a FullyDiscovered entry with a non-empty reward gives Explored; a missing or
		// empty one gives Complete.
		MissionProgressReward explorationReward = rewards.FirstOrDefault(reward => reward.Status == MissionStatus.FullyDiscovered);
		if (explorationReward != null && !explorationReward.ApplicableReward.IsEmpty)
		{
			return ViewStatus.Explored;
		}

		return ViewStatus.Complete;
	}

	private PlayerReward GetTotalReward(IEnumerable<MissionProgressReward> rewards)
	{
		PlayerReward totalReward = new PlayerReward();

		foreach (MissionProgressReward item in rewards)
		{
			totalReward.Add(item.ApplicableReward.GetMissionReward());
		}

		return totalReward;
	}

	private void SetCaption(IList<MissionProgressReward> rewards, ViewRewardType rewardType, ViewStatus status)
	{
		string captionLocKey = this.GetCaptionLocKey(rewardType, status);

		this.captionLabel.text = Loc.GetTranslation("Battle", captionLocKey);

		// Counts non-empty rewards of every status, not just those that get a card.
		int rewardsCount = 0;
		foreach (MissionProgressReward item in rewards)
		{
			rewardsCount += item.ApplicableReward.IsEmpty ? 0 : 1;
		}

		// Two or more non-empty rewards send the caption to the high pivot; zero or one send it to
		// the low pivot.
		this.captionMoveFx.Target = rewardsCount >= 2 ? this.captionHighPivot : this.captionLowPivot;
	}

	private string GetCaptionLocKey(ViewRewardType rewardType, ViewStatus status)
	{
		// Example: CampaignReward with Explored gives "CampaignExploredCaption", which SetCaption
		// looks up in the "Battle" table.
		string rewardTypeKey = string.Empty;

		switch(rewardType)
		{
			case ViewRewardType.MissionReward:
				rewardTypeKey = "Mission";
				break;

			case ViewRewardType.CampaignReward:
				rewardTypeKey = "Campaign";
				break;
		}

		switch (status)
		{
			case ViewStatus.Complete:
				rewardTypeKey += "CompleteCaption";
				break;
			case ViewStatus.Explored:
				rewardTypeKey += "ExploredCaption";
				break;
		}

		return rewardTypeKey;
	}

	private void FinishAnimationImmediately()
	{
		// The flag is set first, so any chain handler triggered by the FinishImmediately calls
		// below returns without starting the next step.
		this.isAnimationFinishForced = true;

		this.initialAnimation.FinishImmediately();
		this.captionMoveAnimation.FinishImmediately();

		foreach (RewardView rewardView in this.rewardViewsToShow)
		{
			rewardView.FinishShowAnimation();
		}

		if (this.rewardViewsToShow.Count == 1)
		{
			RewardView view = this.rewardViewsToShow[0];
			view.transform.localPosition = this.centerPivot.localPosition;
			view.FinishShowAnimation();
		}

		// A count of two means both completeView and exploreView were added, since they are the
		// only cards ever put in the list.
		if (this.rewardViewsToShow.Count == 2)
		{
			this.completeView.transform.localPosition = this.centerPivot.localPosition;
			this.completeView.FinishShowAnimation();
			this.exploreView.transform.localPosition = this.exploredPivot.transform.localPosition;
			this.exploreAimation.FinishImmediately();
		}

		this.closeButton.gameObject.SetActive(true);
		this.finishRewardShowButton.gameObject.SetActive(false);
	}

	private void CleanUpView()
	{
		// Parks both cards, collapses the caption to zero scale at the centre and stops any
		// running animation, so each Setup starts from the same layout.
		this.MoveFarAway(this.exploreView.transform);
		this.MoveFarAway(this.completeView.transform);
		this.rewardViewsToShow.Clear();
		this.captionRootObject.localScale = Vector3.zero;
		this.captionRootObject.localPosition = this.centerPivot.localPosition;

		if (this.initialAnimation.IsPlaybackActive)
		{
			this.initialAnimation.Stop();
		}

		if(this.captionMoveAnimation.IsPlaybackActive)
		{
			this.captionMoveAnimation.Stop();
		}

		if (this.exploreAimation.IsPlaybackActive)
		{
			this.exploreAimation.Stop();
		}

		// The card show animations are also finished, so no card is left part-way through its
		// reveal.
		this.completeView.FinishShowAnimation();
		this.exploreView.FinishShowAnimation();
	}

	private void SetupRewardViewItem(PlayerReward reward, RewardView view)
	{
		// A null or empty reward keeps the card parked and out of rewardViewsToShow, so the
		// sequence skips it.
		if (reward != null && !reward.IsEmpty())
		{
			view.Setup(new VisualizableReward(reward));
			this.rewardViewsToShow.Add(view);
		}
		else
		{
			this.MoveFarAway(view.transform);
		}
	}

	private void MoveFarAway(Transform transformToMove)
	{
		transformToMove.localPosition = this.farPivotPosition;
	}

	private void VisualizeRewardCollect(PlayerReward reward)
	{
		// The effect starts from the world position of centerPivot, not its local position.
		RewardCollectVisualizationSettings settings = new RewardCollectVisualizationSettings(reward, this.centerPivot.position, FX_NORM_DURATION, false);

		LazyPersistentSingleton<CommonRewardCollectVisualization>.Instance.VisualizeCollect(reward, settings);
	}

	private void FinishRewardShowButton_Click()
	{
		this.FinishAnimationImmediately();
	}

	private void CloseButton_Click()
	{
		// The collect effect plays before WantToClose; the presenter forwards that event to the
		// popup, which hides itself and applies the rewards.
		this.VisualizeRewardCollect(this.rewardsSummary);
		this.OnWantToClose();
	}

	private void OnWantToClose()
	{
		Action handler = this.WantToClose;
		if (handler != null)
		{
			handler();
		}
	}
}
