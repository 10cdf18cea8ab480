/*
 * Shows the full possible reward of a raid campaign's mission set and fits the popup to it.
 * ShowReward always opens the first tab, drawing it directly if it is already selected. Later tab
 * switches redraw through the PageSwitched handler once a campaign is set. Each page reveals the
 * reward after a delay, repositions the content, widens the background and updates the popup
 * height.
 */
using Dranera.Troopers.Common;
using TR.Utility;
using UnityEngine;
using Difficulty = Dranera.Troopers.Common.Difficulty;

public class RaidRewardInfoView : MonoBehaviour
{
	private const int INITIAL_PAGE_INDEX = 0;
	private const float MIN_BACKGROUND_WIDTH = 1018.0f;
	private const float BACKGROUND_MARGIN = 30.0f;

	[SerializeField] private UITabControl difficultyControl;
	[SerializeField] private RewardView rewardView;

	[SerializeField] private UISprite background;
	[SerializeField] private UIDoubleFillingDirectionsGrid rewardLayout;

	[SerializeField] private float delayBeforeReward = 2.0f;

	[SerializeField] private PopupResizer popupResizer;
	[SerializeField] private UILayout contentLayout;

	private Campaign campaign;

	private void Awake()
	{
		difficultyControl.PageSwitched += DifficultyControl_PageSwitched;
	}

	public void ShowReward(Campaign campaign)
	{
		this.campaign = campaign;

		if (difficultyControl.IsSelected(INITIAL_PAGE_INDEX))
		{
			ShowPage(INITIAL_PAGE_INDEX);
		}
		else
		{
			difficultyControl.SelectPage(INITIAL_PAGE_INDEX);
		}
	}

	public void HideReward()
	{
		rewardView.Hide(false);
	}

	private void ShowPage(int page)
	{
		var difficulty = campaign.GetMissionSet(page);

		var reward = new VisualizableReward(difficulty.FullPossibleReward);
		rewardView.Show(reward, false, delayBeforeReward);

		// The content is repositioned first so that the reward grid's width is current when the
		// background is measured.
		contentLayout.Reposition();
		UpdatePopupBackground();
		UpdatePopupHeight();
	}

	private void UpdatePopupBackground()
	{
		var width = GetPopupBackgroundWidth();
		// The width is the grid plus 30 on each side, with a floor of 1018: a grid of 800 gives
		// 1018, and one of 1200 gives 1260.
		width = width < MIN_BACKGROUND_WIDTH ? MIN_BACKGROUND_WIDTH : width;
		background.SetDimensions((int)width, background.height);
	}

	private void UpdatePopupHeight()
	{
		popupResizer.UpdatePopupHeight(false);
	}

	private float GetPopupBackgroundWidth()
	{
		return rewardLayout.Width + BACKGROUND_MARGIN * 2;
	}

	private void DifficultyControl_PageSwitched(TabPageSwitchedEventArgs e)
	{
		if (campaign != null)
		{
			ShowPage(e.CurrentTab);
		}
	}
}
