/*
 * Translates the game's own event enum into Facebook app events and sends them through
 * FB.LogAppEvent. An unmatched value leaves eventID null and logs nothing.
 */
using Facebook.Unity;

public class FacebookLogger
{
  public enum FacebookEventName
  {
    AcitvateApp = 0,
    TutorialComplete = 1,
    InAppPurchase,
    Engaged,
  }

  public void LogFacebookEvent(FacebookEventName eventName)
  {
    string eventID = null;

    switch (eventName)
    {
    case FacebookEventName.AcitvateApp:
      eventID = AppEventName.ActivatedApp;
      break;

    case FacebookEventName.TutorialComplete:
      eventID = AppEventName.CompletedTutorial;
      break;

    case FacebookEventName.InAppPurchase:
      eventID = AppEventName.PurchasedIAP;
      break;

    // Engaged sends two events: UnlockedAchievement here, then a custom "Engaged" event below.
    case FacebookEventName.Engaged:
      eventID = "Engaged";
      FB.LogAppEvent(AppEventName.UnlockedAchievement);
      break;
    }

    if (!string.IsNullOrEmpty(eventID))
      FB.LogAppEvent(eventID);
  }
}
