namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Represents price in draft card parts by specified amount.
    /// </summary>
    public sealed class PriceInDraftCardParts : Price
    {
        /// <summary>
        /// Initializes a new instance of <see cref="PriceInDraftCardParts"/> class.
        /// </summary>
        /// <param name="partName">The draft card part name.</param>
        /// <param name="amount">The amount.</param>
        public PriceInDraftCardParts(DraftCardPartName partName, double amount)
            : base(PriceType.DraftCardPart, amount)
        {
            // The base constructor fixes Type to DraftCardPart. This class adds only the part
            // name.
            PartName = partName;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="PriceInDraftCardParts"/> class.
        /// </summary>
        private PriceInDraftCardParts()
        {
        }

        /// <summary>
        /// Gets the draft card part name.
        /// </summary>
        public DraftCardPartName PartName { get; private set; }

        /// <inheritdoc /> 
        protected override Price Clone()
        {
            // Keeps PartName on the copies made by the * operators. Without this override, a
            // product would become a plain Price.
            return new PriceInDraftCardParts(PartName, Amount);
        }
    }
}
