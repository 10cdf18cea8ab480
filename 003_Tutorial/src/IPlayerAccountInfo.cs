/*
 * Account facts: group, registration date, purchase count, USD purchase total, and test mode.
 */
using System;

public interface IPlayerAccountInfo {
	string Group { get; }
	DateTime RegistrationDate { get; }
	int IAPCount { get; }
	bool HasPurchases { get; }
	decimal IAPTotalUSD { get; }
	bool IsTestMode { get; }
}
