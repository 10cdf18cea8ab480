/*
 * Snapshots the rewards of one mission or campaign, gives the view a merged display list and
 * grants the unmerged rewards when asked. SetupView copies the input sequence to an array, so
 * later changes to the caller's collection do not affect what ApplyRewards iterates.
 * PreProcessRewards only shapes what is displayed; ApplyRewards still applies each original entry
 * separately. The view's close request is re-raised as ViewWantToClose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using UnityEngine;

/// <summary>
/// Класс автономный и предназначен для манипуляций над попапом отображения наград кампании или миссии
/// </summary>
public sealed class MissionCampaignRewardPresenter
{
	[SerializeField]
	private MissionCampaignRewardView view;
	private IList<MissionProgressReward> rewards;

	public MissionCampaignRewardPresenter(MissionCampaignRewardView view)
	{
		this.view = view;
		// The presenter subscribes once, in its constructor, and never unsubscribes, so it lives
		// as long as the view it wraps.
		this.view.WantToClose += View_WantToClose;
	}

	public event Action ViewWantToClose;

	public void SetupView(IEnumerable<MissionProgressReward> rewards, MissionCampaignRewardView.ViewRewardType viewRewardType)
	{
		// ToArray also means the sequence is enumerated only once here, even if it is lazy.
		this.rewards = rewards.ToArray();

		IList<MissionProgressReward> processedRewards = PreProcessRewards(this.rewards);
		this.view.Setup(processedRewards, viewRewardType);
	}

	public void ShowView()
	{
		this.view.Show();
	}

	public void HideView()
	{
		this.view.Hide();
	}

	public void ApplyRewards()
	{
		// Calling this before SetupView does nothing.
		if (rewards == null)
		{
			return;
		}

		foreach (MissionProgressReward reward in rewards)
		{
			reward.ApplicableReward.ApplyReward();
		}
	}

	/// <summary>
	/// Специальная препроцесс функция для манипуляции наградами. Если есть награда за исследование, она объединяется
	/// с наградой за прохождение (если та есть) в одну награду за прохождение, остальные награды сохраняются
	/// </summary>
	/// <param name="rewards">Исходный список наград</param>
	/// <returns>Исходный список, либо модифицированный с учетом указанного выше условия</returns>
	private IList<MissionProgressReward> PreProcessRewards(IList<MissionProgressReward> rewards)
	{
		// Only the first Explored and the first Completed entry take part in the merge; any
		// further entries with those statuses are left out of the returned list.
		MissionProgressReward explorationReward = rewards.FirstOrDefault(item => item.Status == MissionStatus.Explored);
		if (explorationReward == null)
		{
			// Without an exploration reward the array is returned unchanged, including its order.
			return rewards;
		}
		
		MissionProgressReward completionReward = rewards.FirstOrDefault(item => item.Status == MissionStatus.Completed);

		MissionProgressReward summBothMissionsReward;

		if (completionReward != null)
		{
			// Player and stash parts are rebuilt as new PlayerReward objects seeded with the
			// exploration amounts; the completion amounts are then added onto the merged reward's
			// parts below.
			PlayerReward mainReward = new PlayerReward();
			mainReward.Add(explorationReward.ApplicableReward.PlayerApplicableReward.Value);
			ApplicableReward rewardForPlayer = new ApplicableReward(mainReward, GameContext.Game.Player);

			PlayerReward stashPlusReward = new PlayerReward();
			stashPlusReward.Add(explorationReward.ApplicableReward.StashApplicableReward.Value);
			ApplicableReward rewardForStash = new ApplicableReward(stashPlusReward, GameContext.Game.Player);

			summBothMissionsReward = new MissionProgressReward(MissionStatus.Completed, new MissionApplicableReward(rewardForPlayer, rewardForStash));
			summBothMissionsReward.ApplicableReward.PlayerApplicableReward.Value.Add(completionReward.ApplicableReward.PlayerApplicableReward.Value);
			summBothMissionsReward.ApplicableReward.StashApplicableReward.Value.Add(completionReward.ApplicableReward.StashApplicableReward.Value);
		}
		else
		{
			// With no completion entry, the exploration reward is only relabelled as Completed and
			// reuses the same ApplicableReward.
			summBothMissionsReward = new MissionProgressReward(MissionStatus.Completed, explorationReward.ApplicableReward);
		}

		// Example: [Completed C, FullyDiscovered F, Explored E] becomes [F, merged E+C with status
		// Completed]; other statuses keep their order and the merged entry always goes last.
		List<MissionProgressReward> sortedRewards = new List<MissionProgressReward>();
		foreach (MissionProgressReward reward in rewards)
		{
			if (reward.Status != MissionStatus.Explored && reward.Status != MissionStatus.Completed)
			{
				sortedRewards.Add(reward);
			}
		}

		sortedRewards.Add(summBothMissionsReward);

		return sortedRewards;
	}

	private void View_WantToClose()
	{
		this.OnViewWantToClose();
	}

	private void OnViewWantToClose()
	{
		// Copying the delegate to a local first keeps the null check and the call on the same
		// value if a handler unsubscribes in between.
		Action handler = this.ViewWantToClose;
		if (handler != null)
		{
			handler();
		}
	}
}
