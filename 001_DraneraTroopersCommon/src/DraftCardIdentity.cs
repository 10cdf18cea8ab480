namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Establishes identity for a draft card.
    /// </summary>
    public sealed class DraftCardIdentity : InventoryItemIdentity
    {
        /// <summary>
        /// Initializes a new instance of <see cref="DraftCardIdentity"/> class.
        /// </summary>
        /// <param name="name">The draft card name.</param>
        public DraftCardIdentity(DraftCardName name)
        {
            Name = name;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="DraftCardIdentity"/> class.
        /// </summary>
        private DraftCardIdentity()
        {
        }

        /// <summary>
        /// Gets the draft card name.
        /// </summary>
        public DraftCardName Name { get; private set; }

        /// <inheritdoc />
        public override bool IsIdentical(IInventoryItemIdentity other)
        {
            // Evaluation stops at the base check for null or other types, so the cast only meets a
            // DraftCardIdentity. Equal names then decide identity.
            return base.IsIdentical(other) && ((DraftCardIdentity)other).Name == Name;
        }
    }
}
