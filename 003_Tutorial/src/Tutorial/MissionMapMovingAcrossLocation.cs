namespace Tutorial
{
    /// <summary>
    /// Holds while a battle location is current and the tagged map screen reports exploration in
    /// progress.
    /// </summary>
    public sealed class MissionMapMovingAcrossLocation : TutorialLocation
    {
        private readonly Game game;
        private readonly GameObjectTagName missionMapScreenTag;

        public MissionMapMovingAcrossLocation(Game game, GameObjectTagName missionMapScreenTag)
        {
            this.game = game;
            this.missionMapScreenTag = missionMapScreenTag;
        }

        protected override bool IsCurrent()
        {
            // The location check runs first, so the tagged map lookup is skipped outside battle.
            return this.IsBattleLocation() && this.IsMapExplorationInProgress();
        }

        private bool IsBattleLocation()
        {
            return this.game.CurrentLocation is BattleLocation;
        }

        private bool IsMapExplorationInProgress()
        {
            // A missing map screen counts as not exploring.
            MissionMapScreen missionMapScreen = GameObjectTag.GetTaggedComponent<MissionMapScreen>(this.missionMapScreenTag, true);

            if (missionMapScreen)
            {
                return missionMapScreen.MapInfrastructure.IsExplorationInProgress;
            }

            return false;
        }
    }
}
