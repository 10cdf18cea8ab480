/*
 * Base type: each location notification builds one ExecutingAction to be run.
 */
using Dranera.Unity;

public abstract class LocationNotification
{
    public abstract ExecutingAction GetNotificationExecutingAction();
}
