namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Establishes identity for a basic medal part.
    /// </summary>
    public sealed class BasicMedalPartIdentity : MedalPartIdentity
    {
        /// <summary>
        /// Initializes a new instance of <see cref="BasicMedalPartIdentity"/> class.
        /// </summary>
        /// <param name="medalTier">The medal tier.</param>
        public BasicMedalPartIdentity(MedalTier medalTier)
            : base(medalTier)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="BasicMedalPartIdentity"/> class.
        /// </summary>
        private BasicMedalPartIdentity()
        {
        }
    }
}
