namespace Tutorial
{
    /// <summary>
    /// Holds while the player is at the tutorial location.
    /// </summary>
    public sealed class TutorialLocationCondition : TutorialCondition
    {
        private readonly TutorialLocation location;

        public TutorialLocationCondition(TutorialLocation location)
        {
            AssertUtils.NotNull(location, "location");

            this.location = location;
        }

        public override bool Check()
        {
            return location.Check();
        }
    }
}
