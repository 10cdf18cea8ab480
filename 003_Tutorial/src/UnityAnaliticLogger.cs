/*
 * Sends a custom Unity Analytics event, boxing each string value as object. Parameters must not be
 * null, since ToDictionary throws on null.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Analytics;

public class UnityAnaliticLogger : IAnalyticSystem
{
  public void LogEventWithParameters(string eventName, Dictionary<string, string> parameters)
  {
    Analytics.CustomEvent(eventName, parameters.ToDictionary(parameter => parameter.Key, parameter => (object) parameter.Value));
  }
}
