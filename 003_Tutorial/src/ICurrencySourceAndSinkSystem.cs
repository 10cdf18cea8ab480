/// <summary>
/// Logs coins spent, with the reason and the amount.
/// </summary>
public interface ICurrencySourceAndSinkSystem
{
    void LogCoinsSink(AnalyticLogger.CoinsSpentReason spentReason, int amount);
}
