// Stand-in for the Facebook SDK for Unity: the names of the standard app events.
namespace Facebook.Unity
{
    /// <summary>
    /// Standard app event names.
    /// </summary>
    public static class AppEventName
    {
        public const string ActivatedApp = "fb_mobile_activate_app";
        public const string CompletedTutorial = "fb_mobile_tutorial_completion";
        public const string PurchasedIAP = "fb_mobile_purchase";
        public const string UnlockedAchievement = "fb_mobile_achievement_unlocked";
    }
}
