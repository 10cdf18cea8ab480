namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Represents required amount of particular medal.
    /// </summary>
    public sealed class MedalRequirement
    {
        /// <summary>
        /// Initializes a new instance of <see cref="MedalRequirement"/> class.
        /// </summary>
        /// <param name="medalName">The medal name.</param>
        /// <param name="medalTier">The medal tier.</param>
        /// <param name="count">The count.</param>
        public MedalRequirement(MedalName medalName, MedalTier medalTier, int count)
        {
            // Values are stored unchecked, so a zero or negative count is accepted as is.
            // Together, name, tier and count state how many medals of one kind are needed.
            MedalName = medalName;
            MedalTier = medalTier;
            Count = count;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="MedalRequirement"/> class.
        /// </summary>
        private MedalRequirement()
        {
        }

        /// <summary>
        /// Gets the medal name.
        /// </summary>
        public MedalName MedalName { get; private set; }

        /// <summary>
        /// Gets the medal tier.
        /// </summary>
        public MedalTier MedalTier { get; private set; }

        /// <summary>
        /// Gets the count.
        /// </summary>
        public int Count { get; private set; }
    }
}
