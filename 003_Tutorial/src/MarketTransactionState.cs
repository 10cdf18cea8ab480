/// <summary>
/// Market transaction states: sent, successful or failed, with RequestSent at value 0.
/// </summary>
public enum MarketTransactionState {
	RequestSent,
	Successful,
	Failed
}
