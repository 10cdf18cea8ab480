/*
 * Shows a campaign's rewards at a given difficulty. Setup only stores the values, and the view
 * draws the rewards when showing starts and clears them when hiding starts.
 */
using Dranera.Troopers.Common;
using UnityEngine;

public sealed class PopupPveRewardInfo : Popup
{
	[SerializeField] private PveRewardInfoView view;
	private Campaign campaign;
	private Difficulty difficulty;

	public void Setup(Campaign campaign, Difficulty difficulty)
	{
		this.campaign = campaign;
		this.difficulty = difficulty;
		SetCaption(Loc.GetTranslation("Mission", "PopupRewardsTitle"));
	}

	protected override void OnStartShow()
	{
		view.ShowReward(campaign, difficulty);
	}

	protected override void OnStartHide()
	{
		view.HideReward();
	}
}
