/*
 * Setup stores the raid campaign, and the view shows its rewards when showing starts and hides
 * them when hiding starts.
 */
using Dranera.Troopers.Common;
using UnityEngine;

public class PopupRaidRewardInfo : Popup
{
	[SerializeField] private RaidRewardInfoView view;
	private Campaign campaign;

	public void Setup(Campaign campaign)
	{
		this.campaign = campaign;
		SetCaption(Loc.GetTranslation("Mission", "PopupRewardsTitle"));
	}

	protected override void OnStartShow()
	{
		view.ShowReward(campaign);
	}

	protected override void OnStartHide()
	{
		view.HideReward();
	}
}
