/*
 * Offers the join-Facebook popup only when some arena had a rank reward to take and the saved
 * shown flag is not set. The popup step waits for the popup's close callback before the sequence
 * moves on.
 */
using System.Collections.Generic;
using System.Linq;

using Dranera.Unity;

public class JoinFacebookNotification : LocationNotification
{
    private readonly bool hasRankReward;

    public JoinFacebookNotification(IEnumerable<IArena> arenas)
    {
        // Evaluated once at construction, so a rank reward collected afterwards does not change
        // this value.
        hasRankReward = arenas.Any(arena => arena.PlayerRank.CanTakeRankReward);
    }

    public override ExecutingAction GetNotificationExecutingAction()
    {
        ExecutingAction notificationAction = ExecutingAction.Empty;
        bool popupWasShown = AuthorizedPlayerPrefs.GetBool("JoinFacebookWasShown");

        if (hasRankReward && !popupWasShown)
        {
            var sequenceFinishedCondition = new ExecutingActionFinishCondition();
            var sequenceActions = new ExecutingAction[]
            {
                new FunctionalityAction(() => ShowJoinFacebookPopup(sequenceFinishedCondition.GainSatisfaction)),
                new WaitConditionAction(sequenceFinishedCondition)
            };
            notificationAction = ExecutingAction.CreateSequence(sequenceActions);
        }

        return notificationAction;
    }

    private void ShowJoinFacebookPopup(System.Action onClose)
    {
        PersistentGenericSingleton<CommonPopupManager>.Instance
            .ShowJoinFacebookPopup(onClose);

        // The flag is written when the action runs, not when it is built, so building without
        // executing leaves the popup eligible next time.
        AuthorizedPlayerPrefs.SetBool("JoinFacebookWasShown", true);
    }
}
