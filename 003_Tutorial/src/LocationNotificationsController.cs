/*
 * Runs a fixed set of location notifications one after another. Every notification builds its
 * action before any action executes, so side effects inside builders, such as collecting a rank
 * reward, all happen up front. The actions then run as one sequence in the order given to the
 * constructor.
 */
using System.Collections.Generic;

using Dranera.Unity;

public sealed class LocationNotificationsController
{
    private readonly LocationNotification[] locationNotifications;

    public LocationNotificationsController(params LocationNotification[] locationNotifications)
    {
        this.locationNotifications = locationNotifications;
    }

    public void ShowNotifications()
    {
        ExecutingAction notificationsAction = ExecutingAction.CreateSequence(CreateExecutingActions());

        notificationsAction.Execute();
    }

    private List<ExecutingAction> CreateExecutingActions()
    {
        var executingActions = new List<ExecutingAction>(locationNotifications.Length);

        foreach (LocationNotification notification in locationNotifications)
        {
            executingActions.Add(notification.GetNotificationExecutingAction());
        }

        return executingActions;
    }
}
