/*
 * Tutorial location that is current while the tagged PvE mission list view has the given campaign
 * difficulty selected.
 */
using Dranera.Troopers.Common;

namespace Tutorial
{
	public sealed class PveCampaignSelectionDifficultyLocation : TutorialLocation
	{
		private readonly GameObjectTagName missionListViewTag;
		private readonly Difficulty campaignDifficulty;

		public PveCampaignSelectionDifficultyLocation(GameObjectTagName missionListViewTag, Difficulty campaignDifficulty)
		{
			this.missionListViewTag = missionListViewTag;
			this.campaignDifficulty = campaignDifficulty;
		}

		protected override bool IsCurrent()
		{
			var soldierPreviewMenu = GameObjectTag.GetTaggedComponent<PveMissionListView>(missionListViewTag, true);

			// No view under the tag means the location is not current, whatever the difficulty.
			if (soldierPreviewMenu)
				return soldierPreviewMenu.SelectedDifficulty == campaignDifficulty;

			return false;
		}
	}
}
