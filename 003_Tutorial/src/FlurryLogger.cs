/*
 * Sends analytic events to Flurry on Android. The constructor reads the Flurry key from app
 * configuration and starts the session, so events can be logged right after creation. Purchases go
 * out as a plain event named "In-app Purchase" with the given parameters.
 */
using System.Collections.Generic;
using Dranera.Unity.Common.Core;

public class FlurryLogger : IAnalyticSystem, IEcommerceAnalyticSystem
{
  public FlurryLogger()
  {
    AppCredentials appCredentials = ConfigurationManager<AppConfiguration>.Configuration.Credentials;
    StartSession(appCredentials.FlurryId);
  }

  /// <summary>
  /// The incoming parameters are forwarded to Flurry; an empty dictionary is sent when none are given.
  /// </summary>
  public void LogEventWithParameters(string eventName, Dictionary<string, string> parametrs)
  {
    Dictionary<string, string> parametrsDictionary = parametrs ?? new Dictionary<string, string>();
    FlurryAndroid.logEvent(eventName, parametrsDictionary);
  }

  public void LogPurchase(double productPrice, Dictionary<string, string> parameters)
  {
    string eventName = "In-app Purchase";
    LogEventWithParameters(eventName, parameters);
  }

  private void StartSession(string apiKey)
  {
    Logger.Log("Initializing flurry statistics.", "ANALYTIC_SYSTEM");
    FlurryAndroid.onStartSession(apiKey);
  }
}
