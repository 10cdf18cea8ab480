/*
 * Sends selected events to MAT. The constructor initializes the binding with credentials from app
 * configuration and measures a session.
 */
using System.Collections.Generic;
using Dranera.Unity.Common.Core;
using MATSDK;

public class MatLogger : IAnalyticSystem
{
  public MatLogger()
  {
    AppCredentials appCredentials = ConfigurationManager<AppConfiguration>.Configuration.Credentials;
    MATBinding.Init(appCredentials.MatAdviserId, appCredentials.MatConversionKey);
    MATBinding.MeasureSession();
  }

  /// <summary>
  /// Parameters are dropped. Only Login, Registration, Tutorial Complete and Engaged are measured,
  /// matched by exact name, and other names are ignored.
  /// </summary>
  public void LogEventWithParameters(string eventName, Dictionary<string, string> parametrs)
  {
    LogEvent(eventName);
  }

  private void LogEvent(string eventName)
  {
    switch (eventName)
    {
    case "Login":
      MATBinding.MeasureEvent("Login");
      break;

    case "Registration":
      MATBinding.MeasureEvent("Registration");
      break;

    case "Tutorial Complete":
      MATBinding.MeasureEvent("Tutorial Complete");
      break;

    case "Engaged":
      MATBinding.MeasureEvent("Engaged");
      break;
    }
  }
}
