/*
 * Shows one arena reward in a chained reveal. Setup resets the layout, fills the captions and the
 * reward item, and shows only the skip button. Show plays the initial animation; its end starts
 * the caption move, whose end centres and shows the reward view, which then swaps the skip button
 * for the close button. The skip button jumps straight to that end state and sets a flag that
 * makes each pending step return early. The close button plays the collect effect, applies the
 * reward and raises WantToClose.
 */
using System;
using UnityEngine;
using Dranera.Troopers.Common;

public sealed class ArenaRewardView : MonoBehaviour
{
	private const float FX_NORM_DURATION = 0.5f;

	public enum ViewRewardType
	{
		Milestone,
		Rank
	}

	[SerializeField]
	private RewardView rewardView;

	[SerializeField]
	private UILabel arenaNameLabel;

	[SerializeField] 
	private UILabel congratulationLabel;

	[SerializeField] 
	private Transform captionRootObject;

	[SerializeField] 
	private UIEffectsPlayback initialAnimation;

	[SerializeField]
	private UIEffectsPlayback captionMoveAnimation;
	
	[SerializeField]
	private Transform centerPivot;

	[SerializeField]
	private UIEventButton finishRewardShowButton;

	[SerializeField]
	private UIEventButton closeButton;

	[SerializeField]
	private UIEventButton ranksButton;

	/// <summary>
	/// Off-screen position used to hide transforms without deactivating them; CleanUpView and an
	/// empty reward both park the reward view here.
	/// </summary>
	private Vector3 farPivotPosition = new Vector3(0f, 50000f, 0f);

	/// <summary>
	/// Set by the skip button and cleared by Setup. Each animation callback checks it, so a forced
	/// finish is not followed by the normal chain running the reveal again.
	/// </summary>
	private bool isAnimationFinishForced;

	private ApplicableReward reward;

	public event Action WantToClose;
	public event Action RanksButtonClicked;

	private void Awake()
	{
		finishRewardShowButton.Click += FinishRewardShowButton_Click;
		closeButton.Click += CloseButton_Click;
		ranksButton.Click += RanksButton_Click;
	}

	public void Setup(ApplicableReward reward, ViewRewardType viewRewardType, string arenaConfigId)
	{
		this.reward = reward;

		// Cleared before cleanup so that a view reused after a skip plays its animation chain
		// again.
		isAnimationFinishForced = false;

		

		CleanUpView();

		SetCaption(viewRewardType, arenaConfigId);
		SetupRewardViewItem(reward, rewardView);
		SetupRankButton(viewRewardType);

		finishRewardShowButton.gameObject.SetActive(true);
		closeButton.gameObject.SetActive(false);
	}

	public void Show()
	{
		// The handler unsubscribes itself when it fires, so each completed playback removes the
		// one subscription this call added.
		initialAnimation.PlaybackFinished += InitialAnimation_PlaybackFinished;
		initialAnimation.Play();
	}

	public void Hide()
	{
		CleanUpView();
	}

	private void InitialAnimation_PlaybackFinished()
	{
		// Removed before the flag check, so the subscription is dropped even after a forced
		// finish.
		initialAnimation.PlaybackFinished -= InitialAnimation_PlaybackFinished;

		if(isAnimationFinishForced)
		{
			return;
		}

		captionMoveAnimation.PlaybackFinished += CaptionMoveAnimation_PlaybackFinished;
		captionMoveAnimation.Play();
	}

	private void CaptionMoveAnimation_PlaybackFinished()
	{
		captionMoveAnimation.PlaybackFinished -= CaptionMoveAnimation_PlaybackFinished;

		if(isAnimationFinishForced)
		{
			return;
		}

		StartFirstSequence();
	}

	private void StartFirstSequence()
	{
		if(isAnimationFinishForced)
		{
			return;
		}
		// Moves the reward from the far position to the centre just before its show animation.
		rewardView.transform.localPosition = centerPivot.localPosition;

		rewardView.Shown += ViewToShowFirst_Shown;
		rewardView.Show(true,0f,false);
	}

	private void ViewToShowFirst_Shown(object sender, EventArgs args)
	{
		((RewardView)sender).Shown -= ViewToShowFirst_Shown;

		closeButton.gameObject.SetActive(true);
		finishRewardShowButton.gameObject.SetActive(false);
	}
	
	private void SetCaption(ViewRewardType rewardType, string arenaConfigId)
	{
		arenaNameLabel.text = ArenaLocUtils.GetArenaName(arenaConfigId);
		congratulationLabel.text = ArenaLocUtils.GetRewardCongratulationCaption(rewardType);
	}

	private void FinishAnimationImmediately()
	{
		isAnimationFinishForced = true;

		initialAnimation.FinishImmediately();
		captionMoveAnimation.FinishImmediately();

		rewardView.FinishShowAnimation();
		// Repeats the centring from StartFirstSequence, because a skip before the caption move
		// ends never reaches that step.
		rewardView.transform.localPosition = centerPivot.localPosition;

		closeButton.gameObject.SetActive(true);
		finishRewardShowButton.gameObject.SetActive(false);
	}

	private void CleanUpView()
	{
		MoveFarAway(rewardView.transform);

		// Zero scale plus the centre position puts the caption back in its state before the
		// animation.
		captionRootObject.localScale = Vector3.zero;
		captionRootObject.localPosition = centerPivot.localPosition;

		if (initialAnimation.IsPlaybackActive)
		{
			initialAnimation.Stop();
		}

		if(captionMoveAnimation.IsPlaybackActive)
		{
			captionMoveAnimation.Stop();
		}

		rewardView.FinishShowAnimation();
	}

	private void SetupRewardViewItem(ApplicableReward reward, RewardView view)
	{
		// A null or empty reward leaves the reward item unfilled and parked off-screen.
		if(reward != null && !reward.Value.IsEmpty())
		{
			view.Setup(new VisualizableReward(reward.Value));
		}
		else
		{
			MoveFarAway(view.transform);
		}
	}

	private void SetupRankButton(ViewRewardType viewRewardType)
	{
		var IsShowRankButton = (viewRewardType == ViewRewardType.Rank);
		ranksButton.gameObject.SetActive(IsShowRankButton);
	}

	private void MoveFarAway(Transform transformToMove)
	{
		transformToMove.localPosition = farPivotPosition;
	}

	private void VisualizeRewardCollect(PlayerReward reward)
	{
		// The collect effect starts at the centre pivot's world position and uses FX_NORM_DURATION
		// of 0.5.
		var settings = new RewardCollectVisualizationSettings(reward, this.centerPivot.position, FX_NORM_DURATION, false);
		LazyPersistentSingleton<CommonRewardCollectVisualization>.Instance.VisualizeCollect(reward, settings);
	}

	private void FinishRewardShowButton_Click()
	{
		FinishAnimationImmediately();
	}

	private void CloseButton_Click()
	{
		// The collect effect is started from the reward value before Apply is called, then the
		// close request follows.
		VisualizeRewardCollect(this.reward.Value);

		reward.Apply();

		OnWantToClose();
	}

	private void RanksButton_Click()
	{
		OnRanksButtonClicked();
	}

	private void OnRanksButtonClicked()
	{
		var handler = RanksButtonClicked;
		if (handler != null)
		{
			handler();
		}
	}

	private void OnWantToClose()
	{
		var handler = WantToClose;
		if (handler != null)
		{
			handler();
		}
	}
}
