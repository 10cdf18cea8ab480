namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Establishes identity for a draft card part.
    /// </summary>
    public sealed class DraftCardPartIdentity : InventoryItemIdentity
    {
        /// <summary>
        /// Initializes a new instance of <see cref="DraftCardPartIdentity"/> class.
        /// </summary>
        /// <param name="name">The draft card part name</param>
        public DraftCardPartIdentity(DraftCardPartName name)
        {
            Name = name;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="DraftCardPartIdentity"/> class.
        /// </summary>
        private DraftCardPartIdentity()
        {
        }

        /// <summary>
        /// Gets the draft card part name.
        /// </summary>
        public DraftCardPartName Name { get; private set; }

        /// <inheritdoc /> 
        public override bool IsIdentical(IInventoryItemIdentity other)
        {
            // The base check compares exact runtime types, so a DraftCardIdentity never matches a
            // part. The cast only runs once the type is known to match.
            return base.IsIdentical(other) && ((DraftCardPartIdentity)other).Name == Name;
        }
    }
}
