/*
 * Logs a purchase with its price and string parameters.
 */
using System.Collections.Generic;

public interface IEcommerceAnalyticSystem
{
    void LogPurchase(double productPrice, Dictionary<string, string> parameters);
}
