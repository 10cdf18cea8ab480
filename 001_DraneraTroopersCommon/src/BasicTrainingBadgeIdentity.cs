namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Establishes identity for a basic training badge.
    /// </summary>
    public sealed class BasicTrainingBadgeIdentity : TrainingBadgeIdentity
    {
        /// <summary>
        /// Initializes a new instance of <see cref="BasicTrainingBadgeIdentity"/> class.
        /// </summary>
        /// <param name="badgeRarity">The badge rarity.</param>
        public BasicTrainingBadgeIdentity(Rarity badgeRarity)
            : base(badgeRarity)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="BasicTrainingBadgeIdentity"/> class.
        /// </summary>
        private BasicTrainingBadgeIdentity()
        {
        }
    }
}
