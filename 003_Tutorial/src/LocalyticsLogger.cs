/*
 * Forwards events, screen views and purchases to Localytics. The constructor initializes the SDK,
 * starts a session and enables SDK logging before any other call.
 */
using System.Collections.Generic;
using Dranera.Unity.Common.Core;
using Prime31;
using UnityEngine;

public class LocalyticsLogger : IAnalyticSystem, IScreenLogger, IEcommerceAnalyticSystem
{
  public LocalyticsLogger()
  {
    Localytics.init();
    Localytics.startSession();
    Localytics.setLoggingEnabled(true);
  }

  public void LogEventWithParameters(string eventName, Dictionary<string, string> parametrs)
  {
    Localytics.tagEventWithAttributes(eventName, parametrs);
  }

  public void LogPurchase(double productPrice, Dictionary<string, string> parameters)
  {
    LogPurchaseAndroind(parameters, productPrice);
  }

  public void LogScreen(string screenName)
  {
    Localytics.tagScreen(screenName);
  }

  private static void LogPurchaseAndroind(Dictionary<string, string> parameters, double productPrice)
  {
    string eventName = "In-app Purchase";
    // The price becomes whole cents by truncation toward zero, so 1.999 gives 199.
    var valueInCents = (int) (productPrice*100);
    Localytics.tagEventWithAttributesAndCustomerValue(eventName, parameters, valueInCents);
  }
 }
