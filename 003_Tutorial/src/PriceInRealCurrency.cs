/*
 * A real-currency price that keeps a ready-formatted display string beside its numeric amount.
 */
using Dranera.Troopers.Common;

public class PriceInRealCurrency : Price {
	public string FormattedPrice { get; private set; }
	public PriceInRealCurrency(string formattedPrice, double amount)
		: base(PriceType.RealCurrency, amount) {
		FormattedPrice = formattedPrice;
	}
}
