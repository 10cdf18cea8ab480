/*
 * Decides whether to show the rate-us popup and builds its step. Showing requires the player's
 * flag, more than one day since registration and since the last showing, and no saved
 * don't-ask-again choice. The step shows the popup and waits for its close callback.
 */
using System;

using Dranera.Unity;

public class RateUsNotification : LocationNotification
{
    private readonly Player player;

    public RateUsNotification(Player player)
    {
        this.player = player;
    }

    public override ExecutingAction GetNotificationExecutingAction()
    {
        ExecutingAction notificationAction = ExecutingAction.Empty;

        if (IsTimeToShow())
        {
            // Read when the action is built; the popup is treated as a first showing only if this
            // flag was never set.
            bool wasShown = AuthorizedPlayerPrefs.GetBool("RateUsWasShown");
            var sequenceFinishedCondition = new ExecutingActionFinishCondition();
            var sequenceActions = new ExecutingAction[]
            {
                new FunctionalityAction(
                    () => ShowRateUsPopup(!wasShown, sequenceFinishedCondition.GainSatisfaction)),
                new WaitConditionAction(sequenceFinishedCondition)
            };

            notificationAction = ExecutingAction.CreateSequence(sequenceActions);
        }

        // Cleared whether or not the popup was scheduled, so the next check fails until the player
        // flag is set again.
        player.IsTimeToShowRateUsPopup = false;

        return notificationAction;
    }

    private bool IsTimeToShow()
    {
        // Both spans are in fractional days; a registration 30 hours ago gives 1.25, which passes
        // the strict greater-than-one test.
        double daysFromRegistration = (DateTime.UtcNow - player.AccountInfo.RegistrationDate).TotalDays;
        double daysFromLastRateUsPopup =
            (DateTime.UtcNow - AuthorizedPlayerPrefs.GetDateTime("RateUsWasShownDateTime")).TotalDays;
        bool isDontAskAgain = AuthorizedPlayerPrefs.GetBool("RateUsDontAskAgain");

        return player.IsTimeToShowRateUsPopup &&
               daysFromRegistration > 1.0 &&
               daysFromLastRateUsPopup > 1.0 &&
               !isDontAskAgain;
    }

    private void ShowRateUsPopup(bool isFirstTime, Action onClose)
    {
        // Both choice callbacks store don't-ask-again, so either answer stops future prompts. The
        // show timestamp and shown flag are saved right after the call.
        PersistentGenericSingleton<CommonPopupManager>.Instance
            .ShowRateUsPopup(
                isFirstTime,
                SaveDontAskAgainPref,
                SaveDontAskAgainPref,
                onClose);

        AuthorizedPlayerPrefs.SetDateTime("RateUsWasShownDateTime", DateTime.UtcNow);
        AuthorizedPlayerPrefs.SetBool("RateUsWasShown", true);
    }

    private void SaveDontAskAgainPref()
    {
        AuthorizedPlayerPrefs.SetBool("RateUsDontAskAgain", true);
    }
}
