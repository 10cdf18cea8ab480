namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Represents price by amount and price type.
    /// </summary>
    public class Price
    {
        /// <summary>
        /// Initializes a new instance of <see cref="Price"/> class.
        /// </summary>
        /// <param name="type">The price type.</param>
        /// <param name="amount">The amount.</param>
        public Price(PriceType type, double amount)
        {
            Type = type;
            Amount = amount;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="Price"/> class.
        /// </summary>
        protected Price()
        {
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        public PriceType Type { get; private set; }

        /// <summary>
        /// Gets the amount.
        /// </summary>
        public double Amount { get; private set; }

        /// <summary>
        /// Gets and value indicating whether the amount is zero.
        /// </summary>
        public bool IsZero
        {
            // Exact floating comparison: any non-zero amount, however small, is not zero.
            get { return Amount == 0; }
        }

        /// <summary>
        /// Multiplies price by value.
        /// </summary>
        /// <param name="lhp">The price to multiply.</param>
        /// <param name="value">The arbitrary value.</param>
        /// <returns>Returns price multiplied by value.</returns>
        public static Price operator *(Price lhp, int value)
        {
            // Clone is virtual, so the product keeps the runtime subclass and its extra fields.
            // For example, a PriceInDraftCardParts keeps its part name. Only the copy's Amount
            // changes, and lhp is untouched. A null lhp fails at this call.
            var result = lhp.Clone();
            result.Amount *= value;
            return result;
        }

        /// <summary>
        /// Multiplies price by value.
        /// </summary>
        /// <param name="value">The arbitrary value.</param>
        /// <param name="rhp">The price to multiply.</param>
        /// <returns>Returns price multiplied by value.</returns>
        public static Price operator *(int value, Price rhp)
        {
            // Delegates, so both operand orders share one implementation and give the same result.
            return rhp * value;
        }

        /// <summary>
        /// Creates and returns a new price that is the same as this instance.
        /// </summary>
        /// <returns>The new price that is the same as this instance.</returns>
        protected virtual Price Clone()
        {
            // Subclasses with extra state must override this. Otherwise multiplication drops that
            // state and returns a plain Price.
            return new Price(Type, Amount);
        }
    }
}
