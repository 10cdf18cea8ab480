namespace Tutorial
{
    /// <summary>
    /// Holds while a battle location is current and the tagged map screen reports exploration
    /// ready.
    /// </summary>
    public sealed class MissionMapReadyLocation : TutorialLocation
    {
        private readonly Game game;
        private readonly GameObjectTagName missionMapScreen;

        public MissionMapReadyLocation(Game game, GameObjectTagName missionMapScreen)
        {
            this.game = game;
            this.missionMapScreen = missionMapScreen;
        }

        protected override bool IsCurrent()
        {
            // The map lookup runs only once the battle location check has passed.
            return this.IsBattleLocation() && this.IsMapReady();
        }

        private bool IsBattleLocation()
        {
            return this.game.CurrentLocation is BattleLocation;
        }

        private bool IsMapReady()
        {
            MissionMapScreen missionMapScreen = GameObjectTag.GetTaggedComponent<MissionMapScreen>(this.missionMapScreen, true);

            // A missing map screen counts as not ready.
            if (missionMapScreen)
            {
                return missionMapScreen.MapInfrastructure.IsExplorationReady;
            }

            return false;
        }
    }
}
