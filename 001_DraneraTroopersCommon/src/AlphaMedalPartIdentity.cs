namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Establishes identity for an alpha medal part.
    /// </summary>
    public sealed class AlphaMedalPartIdentity : MedalPartIdentity
    {
        /// <summary>
        /// Initializes a new instance of <see cref="AlphaMedalPartIdentity"/> class.
        /// </summary>
        /// <param name="medalTier">The medal tier.</param>
        public AlphaMedalPartIdentity(MedalTier medalTier)
            : base(medalTier)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="AlphaMedalPartIdentity"/> class.
        /// </summary>
        private AlphaMedalPartIdentity()
        {
        }
    }
}
