/*
 * Checks, pays, and reports the available amount for a Price.
 */
using Dranera.Troopers.Common;

public interface IPriceCollector {
	bool CanCoverPrice(Price price);
	void PayPrice(Price price);
	int GetAvailableAmountOfPriceType(Price price);
}
