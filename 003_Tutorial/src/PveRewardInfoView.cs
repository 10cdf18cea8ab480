/*
 * Shows the completion and exploration rewards of a campaign's mission set, with one tab per
 * difficulty. ShowReward stores the campaign and opens the tab whose index is the Difficulty
 * value. Tab switches redraw through the PageSwitched handler, which ignores them until a campaign
 * is set. Each page sets two star icons from the mission status, reveals both rewards with
 * staggered delays and repositions the layout.
 */
using Dranera.Troopers.Common;
using UnityEngine;

public sealed class PveRewardInfoView : MonoBehaviour
{
	private const int INITIAL_PAGE_INDEX = 0;

	[SerializeField] private UITabControl difficultyControl;
	[SerializeField] private RewardView completionRewardView;
	[SerializeField] private RewardView explorationRewardView;
	[SerializeField] private UISprite completionRewardSprite;
	[SerializeField] private UISprite explorationRewardSprite;
	[SerializeField] private UILayout layout;

	[SerializeField] private float delayBeforeCompletionReward = 2.0f;
	[SerializeField] private float delayBeforeExplorationReward = 1.0f;

	private Campaign campaign;

	private void Awake()
	{
		difficultyControl.PageSwitched += DifficultyControl_PageSwitched;
	}

	public void ShowReward(Campaign campaign, Difficulty difficulty)
	{
		this.campaign = campaign;

		// If the tab is already selected it is drawn directly; otherwise it is selected and the
		// PageSwitched handler draws it.
		if (difficultyControl.IsSelected((int)difficulty))
		{
			ShowPage((int)difficulty);
		}
		else
		{
			difficultyControl.SelectPage((int)difficulty);
		}
	}

	public void HideReward()
	{
		completionRewardView.Hide(false);
		explorationRewardView.Hide(false);
	}

	private void ShowPage(int page)
	{
		var difficulty = campaign.GetMissionSet(page);
		completionRewardSprite.TrySetSpritePicture(GetCompletionRewardIcon(difficulty));
		explorationRewardSprite.TrySetSpritePicture(GetExplorationRewardSprite(difficulty));

		var completionReward = new VisualizableReward(difficulty.CompletionReward);
		var explorationReward = new VisualizableReward(difficulty.ExplorationReward);
		completionRewardView.Show(completionReward, false, delayBeforeCompletionReward);
		// The exploration reward waits for the sum of both delays, 2 + 1 = 3 by default, so it
		// appears after the completion reward.
		explorationRewardView.Show(explorationReward, false, delayBeforeCompletionReward + delayBeforeExplorationReward);
		layout.Reposition();
	}

	private string GetCompletionRewardIcon(CampaignDifficulty campaignDifficulty)
	{
		// The silver star is filled for Completed or FullyDiscovered, while the gold star below is
		// filled only for FullyDiscovered.
		var isCOmpleted = campaignDifficulty.Status == MissionStatus.Completed || campaignDifficulty.Status == MissionStatus.FullyDiscovered;
		return isCOmpleted ? "StarSilver" : "StarSilverEmpty";
	}

	private string GetExplorationRewardSprite(CampaignDifficulty campaignDifficulty)
	{
		var isCompleted = campaignDifficulty.Status == MissionStatus.FullyDiscovered;
		return isCompleted ? "StarGold" : "StarGoldEmpty";
	}

	private void DifficultyControl_PageSwitched(TabPageSwitchedEventArgs e)
	{
		if (campaign != null)
		{
			ShowPage(e.CurrentTab);
		}
	}
}
