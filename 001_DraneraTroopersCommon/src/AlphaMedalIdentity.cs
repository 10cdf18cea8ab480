namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Establishes identity for an alpha medal.
    /// </summary>
    public sealed class AlphaMedalIdentity : MedalIdentity
    {
        /// <summary>
        /// Initializes a new instance of <see cref="AlphaMedalIdentity"/> class.
        /// </summary>
        /// <param name="medalTier">The medal tier.</param>
        public AlphaMedalIdentity(MedalTier medalTier)
            : base(medalTier)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="AlphaMedalIdentity"/> class.
        /// </summary>
        private AlphaMedalIdentity()
        {
        }
    }
}
