namespace Tutorial
{
    /// <summary>
    /// Holds for any battle location, without looking at any screen or view.
    /// </summary>
    public sealed class BattleTutorialLocation : TutorialLocation
    {
        public BattleTutorialLocation()
        {
        }

        protected override bool IsCurrent()
        {
            Location currentLocation = GameContext.Game.CurrentLocation;
            return currentLocation is BattleLocation;
        }
    }
}
