namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Establishes identity for a basic medal.
    /// </summary>
    public sealed class BasicMedalIdentity : MedalIdentity
    {
        /// <summary>
        /// Initializes a new instance of <see cref="BasicMedalIdentity"/> class.
        /// </summary>
        /// <param name="medalTier">The medal tier.</param>
        public BasicMedalIdentity(MedalTier medalTier)
            : base(medalTier)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="BasicMedalIdentity"/> class.
        /// </summary>
        private BasicMedalIdentity()
        {
        }
    }
}
