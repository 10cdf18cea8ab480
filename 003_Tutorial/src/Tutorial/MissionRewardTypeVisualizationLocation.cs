namespace Tutorial
{
    public sealed class MissionRewardTypeVisualizationLocation : TutorialLocation
    {
        private readonly GameObjectTagName missionRewardViewTag;

        private readonly MissionCampaignRewardView.ViewStatus viewStatus;

        public MissionRewardTypeVisualizationLocation(GameObjectTagName missionRewardViewTag, MissionCampaignRewardView.ViewStatus viewStatus)
        {
            this.missionRewardViewTag = missionRewardViewTag;
            this.viewStatus = viewStatus;
        }

        protected override bool IsCurrent()
        {
            MissionCampaignRewardView rewardView = GameObjectTag.GetTaggedComponent<MissionCampaignRewardView>(this.missionRewardViewTag, true);

            if (rewardView)
            {
                // Only exact equality counts, so any other status gives false, and so does a
                // missing view.
                return rewardView.Status == this.viewStatus;
            }

            return false;
        }
    }
}
